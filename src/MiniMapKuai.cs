/*
 * Registers a static map tile with the minimap singleton on Start so it gets a background image,
 * and destroys that image when the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniMapKuai : MonoBehaviour {
	public Image inMiniMapUI;
	public Sprite mapSprite;
	public Vector2 size = new Vector2(130,130);
	public Vector2 offset = Vector2.zero;
	public Color uiColor = Color.white;
	// Use this for initialization
	void Start () {
		if(MiniMap.single != null)
			MiniMap.single.AddMapKuai(this);
	}

	void OnEnable()
	{
		if(MiniMap.single != null)
		{
		}
	}

	void OnDisable()
	{
		if(MiniMap.single != null && inMiniMapUI != null)
		{
			Destroy(inMiniMapUI.gameObject);
		}
	}
}
