// Stand-in for DOTween's settings extensions (DG.Tweening.TweenSettingsExtensions): the chained settings of
// tweens (ease, delay, loops, relative, update kind, target, callbacks) and the building of sequences.
using UnityEngine;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			t.easeCurve = null;
			return t;
		}

		/// <summary>Eases by a curve evaluated over 0..1.</summary>
		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			t.easeCurve = animCurve;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// <summary>Number of times to play; -1 repeats until killed. Each loop restarts from the start value.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			t.loops = loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			t.isRelative = isRelative;
			return t;
		}

		/// <summary>isIndependentUpdate: moves by unscaled time, so Time.timeScale does not slow it.</summary>
		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		/// <summary>Sets the object that DOKill and DOTween.Kill find the tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onStart = action;
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onUpdate = action;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Adds a tween at the end of the sequence.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.AddTween(s.Duration, t, true);
			return s;
		}

		/// <summary>Adds a tween at the start time of the last appended one, so that they run together.</summary>
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.AddTween(s.LastAppendAt, t, false);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.AddInterval(interval);
			return s;
		}

		/// <summary>Adds a callback that runs when the sequence reaches its current end.</summary>
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AddCallback(s.Duration, callback);
			return s;
		}
	}
}
