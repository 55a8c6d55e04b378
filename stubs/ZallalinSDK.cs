// Stand-in for the game's ad and billing SDK, a service that can't be had here. Billing answers
// unpaid: BillItem calls BuySucceeded only after a test's own call has set testPurchaseSucceeds.
// The rewarded video is ready by the host's field adReady; watching a ready one completes it at once.
using UnityEngine;

public class ZallalinComponent : MonoBehaviour
{
	public virtual void BuySucceeded()
	{
	}

	public virtual void OnUnityVideoAdCompleted()
	{
	}
}

public class ZallalinSDK
{
	static ZallalinSDK instance;
	public bool adReady = true;
	public bool testPurchaseSucceeds;

	public static ZallalinSDK Instance()
	{
		if(instance == null)
			instance = new ZallalinSDK();
		return instance;
	}

	public void BillItem(ZallalinComponent component, string key)
	{
		if(testPurchaseSucceeds)
			component.BuySucceeded();
	}

	public bool IsRewardUnityVideoAdReady()
	{
		return adReady;
	}

	public void WatchRewardUnityVideoAd(ZallalinComponent component)
	{
		if(adReady)
			component.OnUnityVideoAdCompleted();
	}
}
