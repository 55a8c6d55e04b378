/*
 * Rewarded-ad panel with three buttons (watch, wait, no ad) and a watch limit followed by a
 * cooldown, both kept in PlayerPrefs so they survive restarts. Start reads "CanWatch" and
 * "LastReTime" to choose which button shows first. Update polls ad readiness, counts the cooldown
 * down in whole minutes and unlocks the panel when it ends. OnUnityVideoAdCompleted saves the next
 * unlock time, counts the completed ad, starts the cooldown once watchTimes is reached, and then
 * fires OnReward.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class WatchAdGetReward : ZallalinComponent {

    [Header("观看广告的按钮.")]
    public Button watchAdButton;

    [Header("等待广告的按钮.")]
    public Button waitAdButton;

    [Header("没广告的按钮.")]
    public Button noAdButton;

    [Header("看多少次隔十分钟.")] public int watchTimes = 3;

    [Header("隔多少秒.")] public float waitTime = 600;

    [Header("剩余时间的文本对象.")] public Text text;

    [Serializable]
    public class WatchAdEvent : UnityEvent { }

    public WatchAdEvent OnReward = new WatchAdEvent();



    /// <summary>
    /// Whether an ad is known to be ready; Update only polls the SDK while this is false, and each
    /// completed ad clears it.
    /// </summary>
    bool nowAdState;
    bool wait;
    /// <summary>
    /// Unlock moment in seconds counted from DateTime's epoch (Ticks divided by TicksPerSecond),
    /// read back from "LastReTime".
    /// </summary>
    double lastTime;
    /// <summary>
    /// Seconds left during which further completion callbacks are ignored; Update counts it down.
    /// </summary>
    float keepTime;

    // Use this for initialization
    void Start() {
        watchAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>();
        waitAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate=false;
        noAdButton.gameObject.AddComponent<WatchAdGetRewardButtonEffect>().IsAnimate=false;
        watchAdButton.onClick.AddListener(OnWatchVideo);

        nowAdState = ZallalinSDK.Instance().IsRewardUnityVideoAdReady();

        // "CanWatch" defaults to 1 on first run; 0 means the limit was reached, so the cooldown
        // resumes from the saved timestamp.
        if (PlayerPrefs.GetInt("CanWatch", 1) == 1) {
            if (nowAdState) {
                watchAdButton.gameObject.SetActive(true);
                noAdButton.gameObject.SetActive(false);
                waitAdButton.gameObject.SetActive(false);
            }
            else {
                watchAdButton.gameObject.SetActive(false);
                noAdButton.gameObject.SetActive(true);
                waitAdButton.gameObject.SetActive(false);
            }
        }
        else {
            lastTime = double.Parse(PlayerPrefs.GetString("LastReTime"));
            wait = true;
            watchAdButton.gameObject.SetActive(false);
            noAdButton.gameObject.SetActive(false);
            waitAdButton.gameObject.SetActive(true);
        }


    }



    // Update is called once per frame
    void Update() {
        if (!nowAdState) {
            if (ZallalinSDK.Instance().IsRewardUnityVideoAdReady()) {
                nowAdState = true;
                // During a cooldown readiness is recorded, but the wait button stays until the
                // countdown ends.
                if (!wait) {
                    watchAdButton.gameObject.SetActive(true);
                    noAdButton.gameObject.SetActive(false);
                    waitAdButton.gameObject.SetActive(false);
                }
            }
        }

        if (wait) {
            // t is the remaining seconds; Ceil rounds up to whole minutes, e.g. t = 61 shows 2 and
            // t = 600 shows 10.
            float t = (float)(lastTime - DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond);
            int minutes = (int)Mathf.Ceil(t / 60);
            text.text = "" + minutes;
            if (t <= 0) {
                wait = false;
                PlayerPrefs.SetInt("CanWatch", 1);
                if (nowAdState) {
                    watchAdButton.gameObject.SetActive(true);
                    noAdButton.gameObject.SetActive(false);
                    waitAdButton.gameObject.SetActive(false);
                }
                else {
                    watchAdButton.gameObject.SetActive(false);
                    noAdButton.gameObject.SetActive(true);
                    waitAdButton.gameObject.SetActive(false);
                }
            }
        }

        if (keepTime > 0)
            keepTime -= Time.deltaTime;
    }

    public void OnWatchVideo() {
        ZallalinSDK.Instance().WatchRewardUnityVideoAd(this);
    }

    public override void OnUnityVideoAdCompleted() {
        Debug.Log(name + "OnUnityVideoAdCompleted");
        // Ignores a completion that arrives within 0.5 seconds of the previous one, so one ad is
        // not counted twice.
        if (keepTime > 0)
            return;
        keepTime = 0.5f;
        // The unlock time is now plus waitTime seconds and is written after every completed ad,
        // but Update only counts it down while wait is true.
        PlayerPrefs.SetString("LastReTime",
            (DateTime.Now.Ticks / (double)TimeSpan.TicksPerSecond + waitTime).ToString());
        PlayerPrefs.SetInt("CanWatchTimes", PlayerPrefs.GetInt("CanWatchTimes", 0) + 1);

        // With watchTimes = 3, the third completion sets CanWatch to 0, resets the count and
        // starts the cooldown; earlier completions leave wait false.
        if (PlayerPrefs.GetInt("CanWatchTimes", 0) >= watchTimes) {
            PlayerPrefs.SetInt("CanWatch", 0);
            PlayerPrefs.SetInt("CanWatchTimes", 0);
            wait = true;
        }
        else {
            wait = false;
        }
        nowAdState = false;

        lastTime = double.Parse(PlayerPrefs.GetString("LastReTime"));
        // The wait button shows after every reward; when wait is false, Update swaps in the watch
        // button once the next ad is ready.
        watchAdButton.gameObject.SetActive(false);
        noAdButton.gameObject.SetActive(false);
        waitAdButton.gameObject.SetActive(true);
        if (OnReward != null) {
            OnReward.Invoke();
        }
    }
}
