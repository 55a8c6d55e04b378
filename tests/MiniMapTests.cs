/*
 * Checks MiniMap drawing by building a map in code, spawning points and tiles, and running one
 * frame before each read. Points lie on the ground plane (x, z), and their icons lie in the map
 * plane (x, y). The limit objects mark the box that clamps always-shown icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiniMapTests : SceneTest
{
	/// <summary>A map whose limits box is 200 wide round the origin, so range is 100.</summary>
	static MiniMap Map()
	{
		MiniMap miniMap = EngineHost.Spawn<MiniMap>("MiniMap", null, m => m.points = new List<MiniMapPoint>());
		miniMap.center = (RectTransform)new GameObject().transform;
		miniMap.map = (RectTransform)new GameObject().transform;
		miniMap.map.SetParent(miniMap.center);
		miniMap.limits = new[] { new Vector3(0, 100), new Vector3(0, -100), new Vector3(-100, 0), new Vector3(100, 0) }.Select(p =>
		{
			Transform limit = new GameObject().transform;
			limit.position = p;
			return limit;
		}).ToArray();
		return miniMap;
	}

	static MiniMapPoint Point(float x, float z, Action<MiniMapPoint> setup = null)
	{
		// Any setup runs before the point wakes; the point is then placed on the ground with y 0.
		MiniMapPoint point = EngineHost.Spawn("Point", null, setup);
		point.transform.position = new Vector3(x, 0, z);
		return point;
	}

	static void AssertIconAt(float x, float y, MiniMapPoint point)
	{
		Assert.Equal(x, point.inMiniMapUI.transform.position.x, 3);
		Assert.Equal(y, point.inMiniMapUI.transform.position.y, 3);
	}

	[Fact]
	public void PointsAreDrawnTurnedAndFollowedEachFrame()
	{
		MiniMap miniMap = Map();
		miniMap.scale = 2f;
		miniMap.centeroffset = new Vector2(5, 0);
		MiniMapPoint player = Point(10, 20, p => p.type = MiniMapPoint.MiniPointType.Player);
		player.transform.eulerAngles = new Vector3(0, 30, 0);
		EngineHost.Frame(0.1f);
		Assert.Same(player, miniMap.points.Single());
		// (10·2+5, 20·2+0) gives (25, 40): world x and z times scale, plus centeroffset.
		Assert.Equal(new Vector2(25, 40), player.inMiniMapUI.rectTransform.anchoredPosition);
		// A y turn of 30 is drawn as z -30.
		Assert.Equal(-30f, player.inMiniMapUI.transform.localEulerAngles.z);

		miniMap.followPlayer = true;
		miniMap.isAngleFollowPlayer = true;
		EngineHost.Frame(0.1f);
		// Following moves the map by minus the player's icon position and turns center by the
		// player's angle.
		Assert.Equal(new Vector2(-25, -40), miniMap.map.anchoredPosition);
		Assert.Equal(30f, miniMap.center.localEulerAngles.z);

		player.gameObject.SetActive(false);
		// Disabling the point removes it at once, without a frame.
		Assert.Empty(miniMap.points);
	}

	[Fact]
	public void AlwaysShownIconsAreHeldInsideTheBoxOrOnTheCircle()
	{
		MiniMap miniMap = Map();
		// With the default scale and offset, points at 150 are clamped to the box's 100 edges,
		// while inside keeps (30, 40).
		MiniMapPoint top = Point(0, 150), bottom = Point(0, -150), left = Point(-150, 0), right = Point(150, 0), inside = Point(30, 40);
		MiniMapPoint free = Point(0, 150, p => p.alwaysShow = false);
		EngineHost.Frame(0.1f);
		AssertIconAt(0, 100, top);
		AssertIconAt(0, -100, bottom);
		AssertIconAt(-100, 0, left);
		AssertIconAt(100, 0, right);
		AssertIconAt(30, 40, inside);
		AssertIconAt(0, 150, free);

		miniMap.useRange = true;
		MiniMapPoint far = Point(300, 400);
		EngineHost.Frame(0.1f);
		// (300, 400) is 500 away, so on the radius-100 circle it lands at 100·(0.6, 0.8) = (60,
		// 80).
		AssertIconAt(60, 80, far);
		AssertIconAt(30, 40, inside);

		Image icon = inside.inMiniMapUI;
		// Adding a listed point again neither duplicates it nor replaces its icon.
		miniMap.AddPoint(inside);
		Assert.Single(miniMap.points, inside);
		Assert.Same(icon, inside.inMiniMapUI);
	}

	[Fact]
	public void TileIsPlacedOnceUnderTheIconsAndRemovedWhenDisabled()
	{
		MiniMap miniMap = Map();
		miniMap.scale = 2f;
		miniMap.centeroffset = new Vector2(5, 0);
		Point(0, 0);
		Sprite sprite = new Sprite();
		Color red = new Color(1, 0, 0);
		MiniMapKuai tile = EngineHost.Spawn<MiniMapKuai>("Tile", null, k => { k.mapSprite = sprite; k.size = new Vector2(64, 32); k.offset = new Vector2(5, 5); k.uiColor = red; });
		tile.transform.position = new Vector3(30, 0, 40);
		tile.transform.eulerAngles = new Vector3(0, 45, 0);
		EngineHost.Frame(0.1f);
		Image image = tile.inMiniMapUI;
		// The tile's image comes ahead of the icon of the point spawned before it.
		Assert.Same(image, miniMap.map.GetComponentsInChildren<Image>()[0]);
		Assert.Same(sprite, image.sprite);
		Assert.Equal(red, image.color);
		Assert.Equal(new Vector2(64, 32), image.rectTransform.sizeDelta);
		Assert.Equal(-45f, image.transform.localEulerAngles.z);

		tile.transform.position = Vector3.zero;
		EngineHost.Frame(0.1f);
		// (30·2+5+5, 40·2+5) = (70, 85): the tile keeps its first position, with its offset added,
		// after moving to the origin.
		Assert.Equal(new Vector2(70, 85), image.rectTransform.anchoredPosition);

		tile.gameObject.SetActive(false);
		Assert.DoesNotContain(image, miniMap.map.GetComponentsInChildren<Image>());
	}
}
