// Stand-in for DOTween's value plug-ins (DG.Tweening): the tweeners for floats, vectors and rotations that
// DOTween.To and the shortcuts build. Start values are read when the tween first plays; SetRelative makes the
// end value an offset from the start.
using System;
using UnityEngine;

namespace DG.Tweening
{
	internal static class Tweens
	{
		internal static Tweener FloatTween(object target, Func<float> get, Action<float> set, float end, float duration)
		{
			return new Tweener(target, duration, t =>
			{
				float from = get();
				float to = t.isRelative ? from + end : end;
				return e => set(from + (to - from) * e);
			});
		}

		internal static Tweener Vector2Tween(object target, Func<Vector2> get, Action<Vector2> set, Vector2 end, float duration)
		{
			return new Tweener(target, duration, t =>
			{
				Vector2 from = get();
				Vector2 to = t.isRelative ? from + end : end;
				return e => set(new Vector2(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e));
			});
		}

		internal static Tweener Vector3Tween(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return new Tweener(target, duration, t =>
			{
				Vector3 from = get();
				Vector3 to = t.isRelative ? from + end : end;
				return e => set(Lerp(from, to, e));
			});
		}

		internal static Vector3 Lerp(Vector3 from, Vector3 to, float e)
		{
			return new Vector3(from.x + (to.x - from.x) * e, from.y + (to.y - from.y) * e, from.z + (to.z - from.z) * e);
		}

		internal static Color Lerp(Color from, Color to, float e)
		{
			return new Color(from.r + (to.r - from.r) * e, from.g + (to.g - from.g) * e, from.b + (to.b - from.b) * e, from.a + (to.a - from.a) * e);
		}

		/// <summary>
		/// Rotation to end angles the shortest way (Fast) or by angles added around the local axes (LocalAxisAdd).
		/// get/set read and write the rotation as a Quaternion (world or local).
		/// </summary>
		internal static Tweener RotationTween(object target, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, float duration, RotateMode mode)
		{
			return new Tweener(target, duration, t =>
			{
				Quaternion startRotation = get();
				if (mode == RotateMode.LocalAxisAdd)
				{
					return e => set(startRotation * Quaternion.Euler(end * e));
				}
				Vector3 from = startRotation.eulerAngles;
				Vector3 to = t.isRelative ? from + end : end;
				if (!t.isRelative)
				{
					to = new Vector3(Nearest(from.x, to.x), Nearest(from.y, to.y), Nearest(from.z, to.z));
				}
				return e => set(Quaternion.Euler(Lerp(from, to, e)));
			});
		}

		/// <summary>The angle equal to "to" (modulo 360) that is at most 180 degrees away from "from".</summary>
		private static float Nearest(float from, float to)
		{
			float diff = (to - from) % 360f;
			if (diff > 180f) diff -= 360f;
			if (diff < -180f) diff += 360f;
			return from + diff;
		}
	}
}
