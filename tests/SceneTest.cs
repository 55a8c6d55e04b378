using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene, with an ad ready, billing unpaid and no ad lock saved.</summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		EngineHost.Clear();
		ZallalinSDK.Instance().adReady = true;
		ZallalinSDK.Instance().testPurchaseSucceeds = false;
		Application.isPlaying = true;
		PlayerPrefs.SetInt("CanWatch", 1);
		PlayerPrefs.SetInt("CanWatchTimes", 0);
	}
}
