// Stand-in for DOTween's tween manager (DG.Tweening): keeps the playing tweens that are not nested in a sequence
// and moves them on once a frame. A tween whose target object has been destroyed is killed, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	internal static class TweenManager
	{
		private static readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Tween tween)
		{
			tweens.Add(tween);
			TweenRunner.Ensure();
		}

		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}

		internal static int KillByTarget(object target, bool complete)
		{
			int killed = 0;
			foreach (var tween in tweens.ToArray())
			{
				if (tween.active && tween.parent == null && Equals(tween.target, target))
				{
					tween.DoKill(complete);
					killed++;
				}
			}
			return killed;
		}

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (var tween in tweens.ToArray())
			{
				if (!tween.active || tween.parent != null) continue;
				if (tween.TargetDestroyed)
				{
					tween.DoKill(false);
					continue;
				}
				try
				{
					tween.Advance(tween.isIndependentUpdate ? unscaledDeltaTime : deltaTime);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					tween.DoKill(false);
				}
			}
		}
	}
}
