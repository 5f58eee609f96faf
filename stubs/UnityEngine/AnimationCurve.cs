// Stand-in for the engine's AnimationCurve and Keyframe (UnityEngine): keys with tangents, evaluated by
// Hermite interpolation; outside the keys the end values hold.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
	}

	[Serializable]
	public class AnimationCurve
	{
		[SerializeField] Keyframe[] m_Keys;

		public AnimationCurve() { m_Keys = new Keyframe[0]; }

		public float Evaluate(float time)
		{
			var k = m_Keys;
			if (k.Length == 0) return 0f;
			if (time <= k[0].time) return k[0].value;
			if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
			int i = 0;
			while (time > k[i + 1].time) i++;
			var a = k[i]; var b = k[i + 1];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
			return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * dt * a.outTangent
				+ (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * dt * b.inTangent;
		}
	}
}
