/*
 * Draws UI icons for tracked objects on a minimap. Points register through AddPoint, and each
 * Update maps every point's world x/z into the map panel and turns its icon by the object's yaw.
 * Icons marked alwaysShow are kept inside a rectangle or a circle. The map can also pan or turn to
 * follow the player. Tiles are placed once with the same mapping, and the static single instance
 * is how points and tiles reach the map.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ImageEffects;

public class MiniMap : MonoBehaviour {
	public List<MiniMapPoint> points;

	public Transform[] limits;
	public float scale = 1f;
	public RectTransform map;
	public RectTransform center;

	public Vector2 centeroffset = Vector2.zero;
	public bool followPlayer = false;

	public bool isAngleFollowPlayer = false;
	/// <summary>
	/// Static scratch values reused by RefreshPoints and shared by every MiniMap instance.
	/// </summary>
	static Vector2 positionSave = Vector2.zero;
	static Vector3 vec3Save = Vector3.zero;
	static float angleSave = 0f;
	public float range = 1f;
	public static MiniMap single;
	public bool useRange = false;
	void Awake()
	{
	rectTransform = GetComponent<RectTransform>();
		single = this;
	}

	void Start () {
		// The useRange circle radius is half the vertical gap between the first two limits, e.g.
		// limits at y 300 and 100 give 100.
		range = (limits[0].transform.position.y-limits[1].transform.position.y)/2;
	}
	RectTransform rectTransform;
	// Update is called once per frame
	void Update () {
		RefreshPoints();
	}
	void RefreshPoints()
	{
		for(int i = 0;i < points.Count;i++)
		{
			positionSave.x = points[i].transform.position.x;
			positionSave.y = points[i].transform.position.z;
			// World x and z become UI x and y: a point at x 10, z -5, with scale 2 and zero
			// offset, sits at (20, -10).
			points[i].inMiniMapUI.rectTransform.anchoredPosition = centeroffset + positionSave*scale;
			points[i].inMiniMapUI.transform.localEulerAngles = new Vector3(0,0,-points[i].transform.eulerAngles.y);

			if(points[i].alwaysShow)
			{
				vec3Save = points[i].inMiniMapUI.transform.position;
				if(!useRange)
				{
					// Clamps in world space: limits 0 and 1 bound y from above and below, limits 2
					// and 3 bound x from left and right.
					if(vec3Save.y > limits[0].position.y)
						vec3Save.y = limits[0].position.y;
					if(vec3Save.y < limits[1].position.y)
						vec3Save.y = limits[1].position.y;
					if(vec3Save.x < limits[2].position.x)
						vec3Save.x = limits[2].position.x;
					if(vec3Save.x > limits[3].position.x)
						vec3Save.x = limits[3].position.x;
				}
				else
				{
					// Otherwise pulls the icon back onto a circle of radius range around center.
					if(Vector3.Distance(vec3Save,center.position) > range)
					{
						vec3Save = center.position + (vec3Save-center.position).normalized * range;
					}
				}
				points[i].inMiniMapUI.transform.position = vec3Save;
			}
			if(followPlayer && points[i].type == MiniMapPoint.MiniPointType.Player)
			{
				// Shifts the map opposite to the player icon's offset, so the player icon stays at
				// the map's anchor point.
				map.anchoredPosition = -(points[i].inMiniMapUI.rectTransform.anchoredPosition);
			}
			if(isAngleFollowPlayer && points[i].type == MiniMapPoint.MiniPointType.Player)
			{
				center.localEulerAngles = -points[i].inMiniMapUI.transform.localEulerAngles;
			}
		}
	}

	/// <summary>
	/// Destroys the icon object of the matching entry and drops that entry from points.
	/// </summary>
	public void RemovePoint(MiniMapPoint miniPoint)
	{
		for(int i = 0;i < points.Count;i++)
		{
			if(points[i] == miniPoint)
			{
				Destroy(points[i].inMiniMapUI.gameObject);
				points.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// Tiles are not added to points, so they are placed once and never refreshed; being first
	/// sibling, they draw beneath the icons.
	/// </summary>
	public void AddMapKuai(MiniMapKuai miniMapKuai)
	{
		GameObject newMini = new GameObject();
		newMini.name = miniMapKuai.gameObject.name;
		miniMapKuai.inMiniMapUI = newMini.AddComponent<Image>();
		miniMapKuai.inMiniMapUI.sprite = miniMapKuai.mapSprite;
		newMini.transform.SetParent(map);
		miniMapKuai.inMiniMapUI.rectTransform.sizeDelta = miniMapKuai.size;
		newMini.transform.localScale = Vector3.one;
		// Placed as RefreshPoints places icons, so tiles and icons line up.
		newMini.transform.localPosition = new Vector3(centeroffset.x+miniMapKuai.transform.position.x*scale,centeroffset.y+miniMapKuai.transform.position.z*scale);
		miniMapKuai.inMiniMapUI.rectTransform.anchoredPosition += miniMapKuai.offset;
		newMini.transform.localEulerAngles = new Vector3(0,0,-miniMapKuai.transform.eulerAngles.y);
		newMini.transform.SetAsFirstSibling();
		miniMapKuai.inMiniMapUI.color = miniMapKuai.uiColor;
	}

	public void AddPoint(MiniMapPoint miniPoint)
	{
		// A point already listed is ignored, so the calls from both Start and OnEnable yield one
		// icon; the new icon is positioned by the next RefreshPoints.
		for(int i = 0;i < points.Count;i++)
		{
			if(points[i] == miniPoint)
				return;
		}
		GameObject newMini = new GameObject();
		newMini.name = miniPoint.gameObject.name;
		miniPoint.inMiniMapUI = newMini.AddComponent<Image>();
		miniPoint.inMiniMapUI.sprite = miniPoint.pointSptite;
		newMini.transform.SetParent(map);
		miniPoint.inMiniMapUI.rectTransform.sizeDelta = new Vector2(miniPoint.width,miniPoint.height);
		newMini.transform.localScale = Vector3.one;
		miniPoint.inMiniMapUI.color = miniPoint.uiColor;
		points.Add(miniPoint);
	}
}
