// Stand-in for DOTween's engine shortcuts (DG.Tweening.ShortcutExtensions): DO* tweens on Transform, Camera and
// LineRenderer, and DOKill on any component. The tween's target is the object it was called on.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		// ---- Transform: position ----

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweens.Vector3Tween(target, () => target.position, x => target.position = Snap(x, snapping), endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.position.y, y =>
			{
				var p = target.position;
				target.position = new Vector3(p.x, Snap(y, snapping), p.z);
			}, endValue, duration);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweens.Vector3Tween(target, () => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue, duration);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.localPosition.x, x =>
			{
				var p = target.localPosition;
				target.localPosition = new Vector3(Snap(x, snapping), p.y, p.z);
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.localPosition.y, y =>
			{
				var p = target.localPosition;
				target.localPosition = new Vector3(p.x, Snap(y, snapping), p.z);
			}, endValue, duration);
		}

		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.localPosition.z, z =>
			{
				var p = target.localPosition;
				target.localPosition = new Vector3(p.x, p.y, Snap(z, snapping));
			}, endValue, duration);
		}

		/// <summary>Moves to endValue in numJumps arcs that rise jumpPower above the straight path.</summary>
		public static Tweener DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
		{
			numJumps = Math.Max(1, numJumps);
			// This stub builds the jump as a single Tweener, whereas DOTween's DOJump returns a
			// Sequence.
			return new Tweener(target, duration, t =>
			{
				Vector3 from = target.position;
				Vector3 to = t.isRelative ? from + endValue : endValue;
				return e =>
				{
					Vector3 p = Tweens.Lerp(from, to, e);
					float jump = e * numJumps;
					float inJump = e >= 1f ? 0f : jump - (float)Math.Floor(jump);
					p.y += jumpPower * 4f * inJump * (1f - inJump);
					target.position = Snap(p, snapping);
				};
			});
		}

		// ---- Transform: rotation and scale ----

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweens.RotationTween(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweens.RotationTween(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweens.Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Tweens.FloatTween(target, () => target.localScale.y, y =>
			{
				var s = target.localScale;
				target.localScale = new Vector3(s.x, y, s.z);
			}, endValue, duration);
		}

		// ---- Camera ----

		/// <summary>
		/// Shakes the camera's local rotation: vibrato shakes a second, each strength degrees in a direction that
		/// turns up to randomness degrees from the last one, smaller towards the end with fadeOut, then back to the start.
		/// </summary>
		public static Tweener DOShakeRotation(this Camera target, float duration, float strength = 90f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			var tweener = new Tweener(target, duration, t =>
			{
				Transform tr = target.transform;
				Vector3 start = tr.localEulerAngles;
				Vector3[] offsets = ShakeOffsets(duration, strength, vibrato, randomness, fadeOut);
				return e =>
				{
					float segment = Math.Min(Math.Max(e, 0f), 1f) * offsets.Length;
					int i = Math.Min((int)segment, offsets.Length - 1);
					Vector3 from = i == 0 ? Vector3.zero : offsets[i - 1];
					Vector3 offset = Tweens.Lerp(from, offsets[i], segment - i);
					tr.localRotation = Quaternion.Euler(start + offset);
				};
			});
			return tweener.SetEase(Ease.Linear);
		}

		private static readonly System.Random shakeRandom = new System.Random();

		private static Vector3[] ShakeOffsets(float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			int count = Math.Max(2, (int)(vibrato * duration));
			var offsets = new Vector3[count];
			double[] direction = RandomUnit();
			for (int i = 0; i < count - 1; i++)
			{
				if (i > 0) direction = Turn(direction, RandomUnit(), (shakeRandom.NextDouble() * 2 - 1) * randomness * Math.PI / 180);
				float size = fadeOut ? strength * (1f - (float)i / count) : strength;
				offsets[i] = new Vector3((float)direction[0] * size, (float)direction[1] * size, (float)direction[2] * size);
			}
			offsets[count - 1] = Vector3.zero;
			return offsets;
		}

		private static double[] RandomUnit()
		{
			while (true)
			{
				double x = shakeRandom.NextDouble() * 2 - 1, y = shakeRandom.NextDouble() * 2 - 1, z = shakeRandom.NextDouble() * 2 - 1;
				double len = Math.Sqrt(x * x + y * y + z * z);
				if (len > 0.01 && len <= 1) return new[] { x / len, y / len, z / len };
			}
		}

		/// <summary>Rotates v by angle (radians) around axis (Rodrigues' formula).</summary>
		private static double[] Turn(double[] v, double[] axis, double angle)
		{
			double cos = Math.Cos(angle), sin = Math.Sin(angle);
			double dot = v[0] * axis[0] + v[1] * axis[1] + v[2] * axis[2];
			double[] cross = { axis[1] * v[2] - axis[2] * v[1], axis[2] * v[0] - axis[0] * v[2], axis[0] * v[1] - axis[1] * v[0] };
			var r = new double[3];
			for (int i = 0; i < 3; i++) r[i] = v[i] * cos + cross[i] * sin + axis[i] * dot * (1 - cos);
			return r;
		}

		// ---- LineRenderer ----

		/// <summary>Tweens the line's start and end colours together.</summary>
		public static Tweener DOColor(this LineRenderer target, Color2 startValue, Color2 endValue, float duration)
		{
			return new Tweener(target, duration, t => e =>
			{
				target.startColor = Tweens.Lerp(startValue.ca, endValue.ca, e);
				target.endColor = Tweens.Lerp(startValue.cb, endValue.cb, e);
			});
		}

		// ---- any component ----

		/// <summary>Kills the playing tweens whose target is this component; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return TweenManager.KillByTarget(target, complete);
		}

		private static float Snap(float value, bool snapping)
		{
			return snapping ? (float)Math.Round(value) : value;
		}

		private static Vector3 Snap(Vector3 value, bool snapping)
		{
			return snapping ? new Vector3(Snap(value.x, true), Snap(value.y, true), Snap(value.z, true)) : value;
		}
	}
}
