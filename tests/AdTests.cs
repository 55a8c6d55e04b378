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

		ZallalinSDK.Instance().adReady = false;
		EngineHost.Frame(0.1f);
		button.OnClickWatchVideo();
		Assert.Equal("No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.", button.GetComponentsInChildren<Text>().Single().text);
	}

	[Fact]
	public void AdButtonFollowsReadinessEachFrameAndRewardsNoClickWithoutAnAd()
	{
		ZallalinSDK.Instance().adReady = false;
		WatchAdButtonWithTwoStates button = AdButton();
		int rewards = 0, noAd = 0;
		button.OnReward.AddListener(() => rewards++);
		button.onNoAvailable.AddListener(() => noAd++);
		Assert.Equal(new[] { false, true }, Shown(button));
		button.OnClickWatchVideo();
		Assert.Equal(new[] { 0, 1 }, new[] { rewards, noAd });

		ZallalinSDK.Instance().adReady = true;
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false }, Shown(button));
		ZallalinSDK.Instance().adReady = false;
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { false, true }, Shown(button));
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
		WatchAdGetReward reward = Reward(0.3f);
		int rewards = 0;
		reward.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false, false }, Shown(reward));
		reward.watchAdButton.onClick.Invoke();
		EngineHost.Frame(0.1f, 6);
		Assert.Equal(new[] { true, false, false }, Shown(reward));
		reward.watchAdButton.onClick.Invoke();
		EngineHost.Frame(0.1f);
		Assert.Equal(2, rewards);
		Assert.Equal(new[] { false, true, false }, Shown(reward));
		Assert.Equal("1", reward.text.text);
		Assert.NotEqual(Vector3.one, reward.watchAdButton.transform.localScale);
		Assert.Equal(Vector3.one, reward.waitAdButton.transform.localScale);

		WatchAdGetReward restarted = Reward(0.3f);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { false, true, false }, Shown(restarted));

		Thread.Sleep(400);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { true, false, false }, Shown(reward));
		Assert.Equal(new[] { true, false, false }, Shown(restarted));
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatch"));
	}

	[Fact]
	public void RewardIgnoresARepeatedCompletionRoundsMinutesUpAndUnlocksToTheNoAdButton()
	{
		WatchAdGetReward reward = Reward(90);
		int rewards = 0;
		reward.OnReward.AddListener(() => rewards++);
		EngineHost.Frame(0.1f);
		reward.OnUnityVideoAdCompleted();
		reward.OnUnityVideoAdCompleted();
		Assert.Equal(1, rewards);
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatchTimes"));
		EngineHost.Frame(0.1f, 6);
		reward.OnUnityVideoAdCompleted();
		EngineHost.Frame(0.1f);
		Assert.Equal("2", reward.text.text);

		EngineHost.Clear();
		WatchAdGetReward quick = Reward(0.2f);
		EngineHost.Frame(0.1f);
		quick.OnUnityVideoAdCompleted();
		EngineHost.Frame(0.1f, 6);
		quick.OnUnityVideoAdCompleted();
		ZallalinSDK.Instance().adReady = false;
		Thread.Sleep(300);
		EngineHost.Frame(0.1f);
		Assert.Equal(new[] { false, false, true }, Shown(quick));
		Assert.Equal(1, PlayerPrefs.GetInt("CanWatch"));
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

		ZallalinSDK.Instance().testPurchaseSucceeds = true;
		dustbin.Purchar("dustbin_2");
		Assert.Same(dustbin.itemData, unlocked);
	}
}
