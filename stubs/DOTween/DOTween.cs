// Stand-in for DOTween's static entry (DG.Tweening.DOTween): makes sequences and generic value tweens, kills by target.
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Tweens.FloatTween(null, () => getter(), x => setter(x), endValue, duration);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweens.Vector3Tween(null, () => getter(), x => setter(x), endValue, duration);
		}

		/// <summary>A "virtual" tween: calls the setter with a float going from startValue to endValue.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return new Tweener(null, duration, t => e => setter(startValue + (endValue - startValue) * e));
		}

		/// <summary>Tweens only the alpha of a colour.</summary>
		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Tweens.FloatTween(null, () => getter().a, a =>
			{
				var c = getter();
				setter(new Color(c.r, c.g, c.b, a));
			}, endValue, duration);
		}

		/// <summary>Kills every playing tween (not nested in a sequence) whose target is the given object.</summary>
		public static int Kill(object targetOrId, bool complete = false)
		{
			return TweenManager.KillByTarget(targetOrId, complete);
		}
	}
}
