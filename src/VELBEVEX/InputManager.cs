/*
 * Answers touch questions from Unity's Input each time a property is read, keeping no state
 * between frames. The position and two-finger distance return zero unless exactly one or exactly
 * two touches are down, so callers need IsSingleTap or IsDoubleTap to tell a real zero from no
 * touch.
 */
using UnityEngine;

namespace VELBEVEX
{
	public static class InputManager
	{
		public static bool IsBeganSingleTap
		{
			get
			{
				var ret = false;
				// True when any touch exists and the first touch began this frame, even if other
				// fingers are also down.
				ret = 0 < Input.touchCount && Input.touches[0].phase == TouchPhase.Began;
				return ret;
			}
		}

		public static bool IsEndSingleTap
		{
			get
			{
				var ret = false;
				ret = 0 < Input.touchCount && Input.touches[0].phase == TouchPhase.Ended;
				return ret;
			}
		}

		public static Vector2 SinglePosition
		{
			get
			{
				var ret = Vector2.zero;

				if (IsSingleTap)
				{
					ret = Input.GetTouch(0).position;
				}

				return ret;
			}
		}

		public static float DoubleDistance
		{
			get
			{
				float ret = 0;

				if (IsDoubleTap)
				{
					ret = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
				}

				return ret;
			}
		}

		public static bool IsSingleTap
		{
			get
			{
				var ret = false;
				ret = Input.touchCount == 1;
				return ret;
			}
		}

		public static bool IsDoubleTap
		{
			get
			{
				var ret = false;
				ret = Input.touchCount == 2;
				return ret;
			}
		}

		public static bool IsMultiTap
		{
			get
			{
				var ret = false;
				// Counts two or more touches, unlike IsDoubleTap, which needs exactly two.
				ret = 1 < Input.touchCount;
				return ret;
			}
		}
	}
}
