/*
 * Shows one of two objects depending on whether a rewarded video ad is ready, which it polls from
 * the SDK singleton every frame. Update calls SetAdState only when the polled readiness differs
 * from the last state applied. A click either starts the ad or fires onNoAvailable, and the
 * completion callback fires OnReward.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WatchAdButtonWithTwoStates : ZallalinComponent
{
    [Serializable]
    public class WatchAdButton : UnityEvent { }
    public bool adStateFlag = false;
    public GameObject availableObject;
    public GameObject noAvailableObject;
    /// <summary>
    /// Holds the readiness last applied by SetAdState, so the objects are only toggled when it
    /// changes.
    /// </summary>
    public bool preAdStateFalg = true;

    public WatchAdButton onNoAvailable = new WatchAdButton();

    public WatchAdButton OnReward = new WatchAdButton();

    void Awake() {
        // adStateFlag still has its serialized value here (false by default), so the no-ad object
        // shows until Update first polls the SDK.
        SetAdState();
    }
    void Update() {
        adStateFlag = ZallalinSDK.Instance().IsRewardUnityVideoAdReady();
        if (preAdStateFalg != adStateFlag) {
            SetAdState();
        }
    }
    [ContextMenu("SetAdState")]
    public void SetAdState() {
        if (availableObject != null)
            availableObject.gameObject.SetActive(adStateFlag);

        if (noAvailableObject != null)
            noAvailableObject.gameObject.SetActive(!adStateFlag);

        preAdStateFalg = adStateFlag;
    }
    public void NoAdOnClick() {
        InfoWindowsCtrl.AddInfo(this.gameObject, "No Ad Available PLEASE CHECK YOUR INTERNET CONNECTION.", string.Empty, true, string.Empty, false, 0, 0);
    }
    public void OnClickWatchVideo() {
        if (adStateFlag) {
            ZallalinSDK.Instance().WatchRewardUnityVideoAd(this);
        }
        else if (onNoAvailable != null) onNoAvailable.Invoke();
    }
    /// <summary>
    /// Called back once the rewarded video finishes and relays it to OnReward listeners.
    /// </summary>
    public override void OnUnityVideoAdCompleted() {
        if (OnReward != null) {
            OnReward.Invoke();
        }
    }
}
