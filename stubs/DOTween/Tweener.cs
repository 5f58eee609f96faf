// Stand-in for DOTween's Tweener (DG.Tweening): a tween of one value from its start (read when it first plays)
// to its end value. The stand-in builds each tweener from a startup function that reads the start value and
// returns the setter for an eased progress (0 = start, 1 = end; ease curves may overshoot).
using System;

namespace DG.Tweening
{
	public class Tweener : Tween
	{
		private readonly float duration;
		private readonly Func<Tweener, Action<float>> startup;
		private Action<float> setAt;

		internal Tweener(object target, float duration, Func<Tweener, Action<float>> startup)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			TweenManager.Add(this);
		}

		internal override float Duration => duration;

		internal override void Startup()
		{
			setAt = startup(this);
		}

		internal override void Apply(float loopTime, int loopIndex)
		{
			float fraction = duration > 0f ? loopTime / duration : 1f;
			setAt(EaseAt(fraction));
		}
	}
}
