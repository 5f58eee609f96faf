// Stand-in for DOTween's Sequence (DG.Tweening): a timeline of tweens and callbacks (Append, Join, AppendInterval,
// AppendCallback). Nested tweens are driven by the sequence: each starts when the timeline reaches it; callbacks
// run when the timeline passes their time. A new loop puts the nested tweens back to their start and plays again.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		private sealed class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
		}

		private readonly List<Item> items = new List<Item>();
		private float duration;
		private float lastAppendAt;
		private float lastTime = -1f;
		private int lastLoop;

		internal Sequence()
		{
			ease = Ease.Linear;
			TweenManager.Add(this);
		}

		internal override float Duration => duration;

		internal override void Startup()
		{
		}

		internal void AddTween(float at, Tween tween, bool isAppend)
		{
			if (tween == null || tween.parent != null || !tween.active) return;
			TweenManager.Remove(tween);
			tween.parent = this;
			tween.isPlaying = true;
			if (tween.loops < 0) tween.loops = 1;
			items.Add(new Item { at = at, tween = tween });
			if (isAppend) lastAppendAt = at;
			duration = Math.Max(duration, at + tween.Span);
		}

		internal void AddCallback(float at, TweenCallback callback)
		{
			items.Add(new Item { at = at, callback = callback });
		}

		internal void AddInterval(float interval)
		{
			duration += interval;
		}

		internal float LastAppendAt => lastAppendAt;

		internal override void Apply(float loopTime, int loopIndex)
		{
			if (loopIndex != lastLoop)
			{
				RunTo(duration);
				for (int i = items.Count - 1; i >= 0; i--)
				{
					items[i].tween?.Rewind();
				}
				lastLoop = loopIndex;
				lastTime = -1f;
			}
			RunTo(loopTime);
		}

		internal override void RewindValues()
		{
			for (int i = items.Count - 1; i >= 0; i--)
			{
				items[i].tween?.Rewind();
			}
			lastLoop = 0;
			lastTime = -1f;
		}

		private void RunTo(float time)
		{
			float previous = lastTime;
			lastTime = time;
			foreach (var item in items.ToArray())
			{
				if (!active) return;
				if (item.callback != null)
				{
					if (previous < item.at && item.at <= time) item.callback();
					continue;
				}

				var tween = item.tween;
				if (!tween.active) continue;
				if (tween.TargetDestroyed)
				{
					tween.DoKill(false);
					continue;
				}
				float local = time - item.at;
				if (local < 0f) continue;
				if (tween.isComplete && previous >= item.at + tween.Span) continue;
				tween.GotoLocal(Math.Min(local, tween.Span));
			}
		}
	}
}
