using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pulses the button's scale endlessly while IsAnimate. It is set right after AddComponent, so it
/// is read in Start.
/// </summary>
public class WatchAdGetRewardButtonEffect : MonoBehaviour {
	public bool IsAnimate = true;

	void Start () {
		if(IsAnimate)
			transform.DOScale(new Vector3(1.1f,1.1f,1f),0.5f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);
	}
}
