// Replacement for the DOTween plug-in (DG.Tweening), which no registry serves: the calls that the
// scripts make, tweening for real. Each tween moves from the current value to the target over its
// duration, advanced each frame by Time.deltaTime from a script on a GameObject of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LoopType { Yoyo }

	public enum Ease { Linear, InOutSine }

	public class Tween
	{
		internal Component target;
		internal Vector3 from, to;
		internal Action<Vector3> setter;
		internal float duration, elapsed;
		int loops = 1;
		bool yoyo;
		Ease ease = Ease.Linear;

		/// <summary>-1 loops for ever; a yoyo goes back to the start on every second loop.</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			this.loops = loops;
			yoyo = loopType == LoopType.Yoyo;
			return this;
		}

		public Tween SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>Advances by dt; false once the last loop is done.</summary>
		internal bool Step(float dt)
		{
			if(target.destroyed)
				return false;
			elapsed += dt;
			int loop = (int)(elapsed / duration);
			bool done = loops >= 0 && loop >= Math.Max(loops, 1);
			if(done)
				loop = Math.Max(loops, 1) - 1;
			float t = done ? 1f : elapsed / duration - loop;
			if(yoyo && loop % 2 == 1)
				t = 1f - t;
			if(ease == Ease.InOutSine)
				t = (1f - (float)Math.Cos(Math.PI * t)) / 2f;
			setter(from + (to - from) * t);
			return !done;
		}
	}

	/// <summary>The script that advances every running tween each frame.</summary>
	public class TweenRunner : MonoBehaviour
	{
		internal static readonly List<Tween> tweens = new List<Tween>();
		static TweenRunner runner;

		internal static Tween Add(Component target, Vector3 from, Vector3 to, float duration, Action<Vector3> setter)
		{
			if(runner == null || runner.destroyed)
			{
				GameObject go = new GameObject();
				go.name = "[DOTween]";
				runner = go.AddComponent<TweenRunner>();
			}
			Tween tween = new Tween { target = target, from = from, to = to, duration = duration, setter = setter };
			tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			foreach(Tween tween in tweens.ToArray())
				if(!tween.Step(Time.deltaTime))
					tweens.Remove(tween);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return TweenRunner.Add(target, new Vector3(target.sizeDelta.x, target.sizeDelta.y), new Vector3(endValue.x, endValue.y), duration,
				v => target.sizeDelta = new Vector2(v.x, v.y));
		}

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenRunner.Add(target, target.localScale, endValue, duration, v => target.localScale = v);
		}

		/// <summary>Stops every tween on this target where it stands.</summary>
		public static void DOKill(this Component target)
		{
			TweenRunner.tweens.RemoveAll(tween => tween.target == target);
		}
	}
}
