// The start: does the Unity host's part for the scripts in src/. It builds a small scene in code,
// runs frames and clicks through the engine stand-in, and prints what the scripts computed.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Joins, in argument order, the names of the given components whose own GameObject is
	/// activeSelf; a parent's state is not checked. For example, with only Wait shown,
	/// Active(watch, wait, noAd) gives "Wait".
	/// </summary>
	static string Active(params Component[] objects)
	{
		return string.Join(" ", objects.Where(o => o.gameObject.activeSelf).Select(o => o.name));
	}

	static void Main()
	{
		CarControlUI controlUI = EngineHost.Spawn<CarControlUI>("CarControlUI");
		// The three schemes are Image objects spawned as children of the control UI, so contrls
		// holds Joystick, Buttons and Wheel in that order before ChangeTo3 runs.
		controlUI.contrls = new[] { "Joystick", "Buttons", "Wheel" }.Select(n => EngineHost.Spawn<Image>(n, controlUI.transform).gameObject).ToArray();
		controlUI.ChangeTo3();
		Console.WriteLine("1 CarControlUI: active scheme " + Active(controlUI.contrls.Select(c => c.transform).ToArray()));

		CarInsideRadio radio = EngineHost.Spawn<CarInsideRadio>("Radio");
		radio.bars = Enumerable.Range(0, 3).Select(i => (RectTransform)EngineHost.Spawn<Image>("Bar" + i, radio.transform).transform).ToArray();
		radio.StartPlay();
		// Three frames of 0.1 s: the first runs Start and then Update, and tweens advance by
		// Time.deltaTime, so the heights are read mid-play.
		EngineHost.Frame(0.1f, 3);
		string playing = string.Join(" ", radio.bars.Select(b => b.sizeDelta.y.ToString("0")));
		radio.StopPlay();
		EngineHost.Frame(0.1f, 6);
		Console.WriteLine("2 CarInsideRadio: bar heights playing " + playing + ", after stop " + string.Join(" ", radio.bars.Select(b => b.sizeDelta.y)));

		Image icon = EngineHost.Spawn<Image>("EngineButton");
		// AddComponent on an object that is already active runs Awake and OnEnable at once, so
		// icons and isHide below are set after those have run.
		TwoStateButton button = icon.gameObject.AddComponent<TwoStateButton>();
		button.icons = new[] { new Sprite { name = "engine_off" }, new Sprite { name = "engine_on" } };
		button.isHide = false;
		button.ChangeToSelect();
		string selected = icon.sprite.name + " shown " + icon.gameObject.activeSelf;
		button.ChangeToNormal();
		Console.WriteLine("3 TwoStateButton: selected " + selected + "; normal " + icon.sprite.name + " shown " + icon.gameObject.activeSelf);

		// Spawn runs the setup while the object is still inactive, so points is a list before the
		// MiniMap wakes.
		MiniMap miniMap = EngineHost.Spawn<MiniMap>("MiniMap", null, m => m.points = new List<MiniMapPoint>());
		miniMap.center = (RectTransform)new GameObject().transform;
		miniMap.map = (RectTransform)new GameObject().transform;
		miniMap.map.SetParent(miniMap.center);
		// Four limit objects at (0, 100), (0, -100), (-100, 0) and (100, 0) mark a box 200 wide
		// round the origin.
		miniMap.limits = new[] { new Vector3(0, 100), new Vector3(0, -100), new Vector3(-100, 0), new Vector3(100, 0) }.Select(p => { Transform t = new GameObject().transform; t.position = p; return t; }).ToArray();
		miniMap.scale = 2f;
		MiniMapPoint player = EngineHost.Spawn<MiniMapPoint>("Player", null, p => p.type = MiniMapPoint.MiniPointType.Player);
		// By the rule MiniMapTests checks (ground x and z times scale, plus offset), scale 2 puts
		// the player's icon at (20, 40), and its y turn of 90 shows as z -90.
		player.transform.position = new Vector3(10, 0, 20);
		player.transform.localEulerAngles = new Vector3(0, 90, 0);
		MiniMapPoint fuel = EngineHost.Spawn<MiniMapPoint>("Fuel");
		fuel.transform.position = new Vector3(300, 0, 300);
		EngineHost.Frame(0.1f);
		string box = player.inMiniMapUI.transform.position + " turned " + player.inMiniMapUI.transform.localEulerAngles.z + ", fuel " + fuel.inMiniMapUI.transform.position;
		miniMap.useRange = true;
		EngineHost.Frame(0.1f);
		string circle = fuel.inMiniMapUI.transform.position.ToString();
		miniMap.useRange = false;
		miniMap.followPlayer = true;
		EngineHost.Frame(0.1f);
		Console.WriteLine("4 MiniMap: player " + box + "; on range circle " + circle + "; following player, map at " + miniMap.map.anchoredPosition);

		MiniMapKuai tile = EngineHost.Spawn<MiniMapKuai>("Tile", null, k => { k.size = new Vector2(64, 64); k.offset = new Vector2(5, 5); });
		tile.transform.position = new Vector3(30, 0, 40);
		EngineHost.Frame(0.1f);
		Console.WriteLine("5 MiniMapKuai: tile at " + tile.inMiniMapUI.rectTransform.anchoredPosition + " size " + tile.inMiniMapUI.rectTransform.sizeDelta + ", first under the icons: " + (miniMap.map.GetComponentsInChildren<Image>()[0] == tile.inMiniMapUI));

		// Prefabs wait under an inactive holder, as assets outside the scene would.
		GameObject prefabs = new GameObject();
		// Objects spawned under this inactive holder are never active in hierarchy, so their
		// Awake, OnEnable, Start and Update don't run, and they serve only as sources to load.
		prefabs.SetActive(false);
		MissionHandle handle = EngineHost.Spawn<MissionHandle>("Missions", null, h => { h.nodesSave = new List<MissionNodeData>(); h.loadPath = "Missions/"; });
		float x = 0;
		foreach(string n in new[] { "S1", "P1", "P2", "S2" })
		{
			Resources.Register("Missions/" + n, EngineHost.Spawn<MissionNode>(n, prefabs.transform, node => node.nodeName = n).gameObject);
			// A name starting with S gives a Sequence node and any other a Parallel one: S1 and S2
			// are Sequence, P1 and P2 are Parallel.
			MissionNode node = EngineHost.Spawn<MissionNode>(n, handle.transform, m => { m.nodeName = n; m.type = n[0] == 'S' ? MissionNode.MissionNodeType.Sequence : MissionNode.MissionNodeType.Parallel; });
			// x is raised before use, so S1, P1, P2 and S2 sit at x 10, 20, 30 and 40.
			node.transform.position = new Vector3(x += 10, 0, 0);
		}
		handle.InitNodes();
		string started = string.Join(" ", handle.nodes.Select(n => n.name)) + ", S1 leads to " + string.Join(" ", handle.nodes[0].nextNodes.Select(n => n.nodeName));
		handle.nodes[0].MissionComplete();
		handle.nodes[0].StartNextNodes();
		Console.WriteLine("6 Missions: " + started + "; after S1: " + string.Join(" ", handle.nodes.Select(n => n.name)) + ", nowTarget " + handle.nowTarget.nodeName);

		handle.SaveNodes();
		// After saving, the fourth node (S2, at x 40) is moved to the origin, so the positions
		// printed after LoadNode tell the saved state from the changed one.
		handle.nodes[3].transform.position = Vector3.zero;
		handle.LoadNode();
		Console.WriteLine("7 Missions saved and loaded: " + string.Join(" ", handle.nodes.Select(n => n.name + " " + n.type + " at " + n.transform.position)));

		ZallalinSDK sdk = ZallalinSDK.Instance();
		WatchAdButtonWithTwoStates adButton = EngineHost.Spawn<WatchAdButtonWithTwoStates>("AdButton");
		adButton.availableObject = EngineHost.Spawn<Image>("Available", adButton.transform).gameObject;
		adButton.noAvailableObject = EngineHost.Spawn<Image>("NoAvailable", adButton.transform).gameObject;
		adButton.onNoAvailable.AddListener(adButton.NoAdOnClick);
		adButton.OnReward.AddListener(() => Console.Write(" [OnReward: reward given]"));
		EngineHost.Frame(0.1f);
		Console.Write("8 WatchAdButtonWithTwoStates: ready, showing " + Active(adButton.availableObject.transform, adButton.noAvailableObject.transform) + ", click");
		adButton.OnClickWatchVideo();
		// With no ad ready, a frame must pass before the button swaps which object it shows.
		sdk.adReady = false;
		EngineHost.Frame(0.1f);
		adButton.OnClickWatchVideo();
		// The click with no ad opens an info window whose Text sits under the button, so the first
		// Text found holds its message.
		Console.WriteLine("; not ready, showing " + Active(adButton.availableObject.transform, adButton.noAvailableObject.transform) + ", click opens info: " + adButton.GetComponentsInChildren<Text>()[0].text);

		sdk.adReady = true;
		WatchAdGetReward reward = EngineHost.Spawn<WatchAdGetReward>("Reward", null, r =>
		{
			r.watchAdButton = EngineHost.Spawn<Button>("Watch", r.transform);
			r.waitAdButton = EngineHost.Spawn<Button>("Wait", r.transform);
			r.noAdButton = EngineHost.Spawn<Button>("NoAd", r.transform);
			r.text = EngineHost.Spawn<Text>("Minutes", r.transform);
			// Two watched ads lock the reward; 90 s of waiting shows as 2 minutes, 1.5 rounded up,
			// as AdTests checks.
			r.watchTimes = 2;
			r.waitTime = 90;
		});
		int rewards = 0;
		reward.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		reward.watchAdButton.onClick.Invoke();
		EngineHost.Frame(0.1f, 6);
		string afterOne = Active(reward.watchAdButton, reward.waitAdButton, reward.noAdButton);
		reward.watchAdButton.onClick.Invoke();
		EngineHost.Frame(0.1f);
		Console.WriteLine("9 WatchAdGetReward: after 1 ad " + afterOne + "; after 2 ads " + Active(reward.watchAdButton, reward.waitAdButton, reward.noAdButton) + " locked, " + reward.text.text + " minutes left, rewards " + rewards);

		DustbinUNlock dustbin = EngineHost.Spawn<DustbinUNlock>("Dustbin");
		bool unlocked = false;
		dustbin.itemData = new GameDataEditor.GDEItemData();
		dustbin.callBack = item => unlocked = true;
		// testPurchaseSucceeds is left false, so BillItem doesn't call BuySucceeded and unlocked
		// stays false.
		dustbin.Purchar("dustbin_2");
		Console.WriteLine("10 DustbinUNlock: bought " + dustbin.purcharKey + ", unlocked " + unlocked + " (billing stand-in answers unpaid)");
	}
}
