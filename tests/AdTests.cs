using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdTests : SceneTest
{
	static WatchAdButtonWithTwoStates AdButton()
	{
		WatchAdButtonWithTwoStates button = EngineHost.Spawn<WatchAdButtonWithTwoStates>("AdButton", null, b =>
		{
			b.availableObject = new GameObject();
			b.noAvailableObject = new GameObject();
		});
		button.onNoAvailable.AddListener(button.NoAdOnClick);
		return button;
	}

	static bool[] Shown(WatchAdButtonWithTwoStates button)
	{
		return new[] { button.availableObject.activeSelf, button.noAvailableObject.activeSelf };
	}

	[Fact]
	public void AdButtonPlaysAReadyAdOrOpensTheInfoWindow()
	{
		WatchAdButtonWithTwoStates button = AdButton();
		int rewards = 0;
		button.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false }, Shown(button));
		button.OnClickWatchVideo();
		Assert.Equal(1, rewards);

		// With no ad ready, one frame must run before the button swaps to the no-available object.
		ZallalinSDK.Instance().adReady = false;
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { false, true }, Shown(button));
		button.OnClickWatchVideo();
		// The click with no ad pays nothing and opens an info window, whose Text is the only one
		// under the button.
		Assert.Equal(1, rewards);
		Assert.Equal("No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.", button.GetComponentsInChildren<Text>().Single().text);

		ZallalinSDK.Instance().adReady = true;
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false }, Shown(button));
	}

	static WatchAdGetReward Reward(float waitTime)
	{
		return EngineHost.Spawn<WatchAdGetReward>("Reward", null, r =>
		{
			r.watchAdButton = EngineHost.Spawn<Button>("Watch", r.transform);
			r.waitAdButton = EngineHost.Spawn<Button>("Wait", r.transform);
			r.noAdButton = EngineHost.Spawn<Button>("NoAd", r.transform);
			r.text = EngineHost.Spawn<Text>("Minutes", r.transform);
			r.watchTimes = 2;
			r.waitTime = waitTime;
		});
	}

	/// <summary>Which of the watch, wait and no-ad buttons show.</summary>
	static bool[] Shown(WatchAdGetReward reward)
	{
		return new[] { reward.watchAdButton, reward.waitAdButton, reward.noAdButton }.Select(b => b.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void RewardLocksAfterWatchTimesAdsUntilTheWaitIsOver()
	{
		WatchAdGetReward reward = Reward(1f);
		int rewards = 0;
		reward.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false, false }, Shown(reward));
		reward.watchAdButton.onClick.Invoke();
		EngineHost.Frame(0.1f, 6);
		Assert.Equal(new[] { true, false, false }, Shown(reward));
		reward.watchAdButton.onClick.Invoke();
		// adReady goes false only after the second click, so that ad still completes and pays.
		ZallalinSDK.Instance().adReady = false;
		EngineHost.Frame(0.1f);
		Assert.Equal(2, rewards);
		Assert.Equal(new[] { false, true, false }, Shown(reward));
		// A waitTime of 1 s shows as 1 minute: 1/60 rounded up.
		Assert.Equal("1", reward.text.text);
		Assert.NotEqual(Vector3.one, reward.watchAdButton.transform.localScale);
		Assert.Equal(Vector3.one, reward.waitAdButton.transform.localScale);

		// A fresh instance that never watched an ad starts locked, so the lock is kept outside the
		// instance.
		WatchAdGetReward restarted = Reward(1f);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { false, true, false }, Shown(restarted));

		// Sleeping 1.1 s lets real time pass the 1 s wait before the next frame runs.
		Thread.Sleep(1100);
		EngineHost.Frame(0.1f);
		// No ad has been ready since the flag was cleared above, so once the wait ends both
		// instances show the no-ad button.
		Assert.Equal(new[] { false, false, true }, Shown(reward));
		Assert.Equal(new[] { false, false, true }, Shown(restarted));
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatch"));
	}

	[Fact]
	public void RewardIgnoresARepeatedCompletionAndRoundsMinutesUp()
	{
		WatchAdGetReward reward = Reward(90);
		int rewards = 0;
		reward.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		reward.OnUnityVideoAdCompleted();
		// A repeated completion pays once and counts one watch.
		reward.OnUnityVideoAdCompleted();
		Assert.Equal(1, rewards);
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatchTimes"));
		EngineHost.Frame(0.1f, 6);
		reward.OnUnityVideoAdCompleted();
		EngineHost.Frame(0.1f);
		// A waitTime of 90 s is 1.5 minutes, rounded up to 2.
		Assert.Equal("2", reward.text.text);
	}

	[Fact]
	public void PurchaseUnlocksOnlyWhenBillingSucceeds()
	{
		DustbinUNlock dustbin = EngineHost.Spawn<DustbinUNlock>("Dustbin");
		GameDataEditor.GDEItemData unlocked = null;
		dustbin.itemData = new GameDataEditor.GDEItemData();
		dustbin.callBack = item => unlocked = item;
		dustbin.Purchar("dustbin_2");
		Assert.Equal("dustbin_2", dustbin.purcharKey);
		Assert.Null(unlocked);

		// Billing the same key again unlocks only once this flag makes BillItem call BuySucceeded.
		ZallalinSDK.Instance().testPurchaseSucceeds = true;
		dustbin.Purchar("dustbin_2");
		Assert.Same(dustbin.itemData, unlocked);
	}
}
