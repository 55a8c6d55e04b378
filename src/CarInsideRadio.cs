/*
 * Animates a set of UI bars with DOTween: each bar starts at a random height and yoyos forever
 * toward a random taller one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CarInsideRadio : MonoBehaviour {
	public RectTransform[] bars;

	[ContextMenu("Play")]
	public void StartPlay()
	{
		for(int i = 0;i < bars.Length;i++)
		{
			bars[i].sizeDelta = new Vector2(15f,Random.Range(0,30));
			bars[i].DOSizeDelta(new Vector2(15f,Random.Range(50,113)),Random.Range(0.3f,0.5f)).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);
		}
	}

	[ContextMenu("Stop")]
	public void StopPlay()
	{
		for(int i = 0;i < bars.Length;i++)
		{
			// Stopping kills the looping tweens first, then shrinks each bar to zero height.
			bars[i].DOKill();
			bars[i].DOSizeDelta(new Vector2(15f,0),0.5f);
		}
	}
}
