// Stand-in for DOTween's Tween (DG.Tweening): the base of tweeners and sequences. A tween plays on the engine
// stand-in's frame loop: after its delay it starts (OnStart), moves along its duration with its ease (OnUpdate),
// repeats for its loops, and at the end calls OnComplete and is killed.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float delay;
		internal int loops = 1;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve easeCurve;
		internal bool isRelative;
		internal bool isIndependentUpdate;
		internal TweenCallback onStart;
		internal TweenCallback onUpdate;
		internal TweenCallback onComplete;

		internal bool active = true;
		internal bool isPlaying = true;
		internal bool isComplete;
		internal bool startupDone;
		internal bool playedOnce;
		internal Sequence parent;

		private float elapsedDelay;
		private float position;

		/// <summary>Length of one loop in seconds, delay excluded.</summary>
		internal abstract float Duration { get; }

		/// <summary>Reads the start values; runs once, when the tween first plays after its delay.</summary>
		internal abstract void Startup();

		/// <summary>Sets the animated value(s) for a time within one loop.</summary>
		internal abstract void Apply(float loopTime, int loopIndex);

		/// <summary>Length inside a sequence: delay plus all loops (an endless tween counts once there).</summary>
		internal float Span => delay + Math.Max(0f, Duration) * Math.Max(loops, 1);

		internal bool TargetDestroyed => target is UnityEngine.Object o && o == null;

		internal float EaseAt(float fraction)
		{
			return easeCurve != null ? easeCurve.Evaluate(fraction) : EaseFunctions.Evaluate(ease, fraction);
		}

		/// <summary>Plays on by dt seconds (a tween that is not nested in a sequence).</summary>
		internal void Advance(float dt)
		{
			if (!active || !isPlaying || isComplete) return;
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			GotoPosition(position + dt);
		}

		/// <summary>Goes to a time counted from the tween's start inside its parent sequence, delay included.</summary>
		internal void GotoLocal(float local)
		{
			if (local < delay)
			{
				if (startupDone) Rewind();
				return;
			}
			GotoPosition(local - delay);
		}

		/// <summary>Goes to a time after the delay, across loops, and calls the callbacks that this passes.</summary>
		internal void GotoPosition(float p)
		{
			if (!startupDone)
			{
				startupDone = true;
				Startup();
			}
			if (!playedOnce)
			{
				playedOnce = true;
				onStart?.Invoke();
			}

			float duration = Math.Max(0f, Duration);
			bool endless = loops < 0 && duration > 0f;
			float full = endless ? float.PositiveInfinity : duration * Math.Max(loops, 1);
			if (p >= full) p = full;
			position = p;
			isComplete = false;

			int loopIndex;
			float loopTime;
			if (duration <= 0f)
			{
				loopIndex = 0;
				loopTime = 0f;
			}
			else if (p >= full)
			{
				loopIndex = Math.Max(loops, 1) - 1;
				loopTime = duration;
			}
			else
			{
				loopIndex = (int)(p / duration);
				loopTime = p - loopIndex * duration;
			}
			Apply(loopTime, loopIndex);
			onUpdate?.Invoke();

			if (!endless && p >= full)
			{
				isComplete = true;
				onComplete?.Invoke();
				if (parent == null) DoKill(false);
			}
		}

		/// <summary>Puts the animated values back to their start, without callbacks (a sequence restarting a loop).</summary>
		internal void Rewind()
		{
			position = 0f;
			isComplete = false;
			RewindValues();
		}

		internal virtual void RewindValues()
		{
			if (startupDone) Apply(0f, 0);
		}

		internal void DoKill(bool complete)
		{
			if (!active) return;
			if (complete && !isComplete && !(loops < 0 && Duration > 0f))
			{
				GotoPosition(float.PositiveInfinity);
				if (!active) return;
			}
			active = false;
			isPlaying = false;
			TweenManager.Remove(this);
		}
	}
}
