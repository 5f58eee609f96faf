// Stand-in for DOTween's easing equations (DG.Tweening): maps a tween's elapsed fraction (0..1) to its eased progress.
using System;

namespace DG.Tweening
{
	internal static class EaseFunctions
	{
		/// <summary>
		/// Back eases always overshoot by this fixed amount in this stub, whereas in DOTween
		/// SetEase(ease, overshoot) can set the amount for each tween.
		/// </summary>
		private const float BackOvershoot = 1.70158f;
		/// <summary>
		/// Elastic eases always use this period and a fixed amplitude here, whereas in DOTween
		/// SetEase(ease, amplitude, period) can change both.
		/// </summary>
		private const float ElasticPeriod = 0.3f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad: return t * t;
				case Ease.Unset:
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: { var u = t - 1f; return u * u * u + 1f; }
				case Ease.InOutCubic: return InOut(t, x => x * x * x);
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: { var u = t - 1f; return 1f - u * u * u * u; }
				case Ease.InOutQuart: return InOut(t, x => x * x * x * x);
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutQuint: { var u = t - 1f; return u * u * u * u * u + 1f; }
				case Ease.InOutQuint: return InOut(t, x => x * x * x * x * x);
				case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1f));
				case Ease.OutExpo: return t == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
				case Ease.InOutExpo: return InOut(t, x => x == 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1f)));
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
				case Ease.OutCirc: { var u = t - 1f; return (float)Math.Sqrt(1f - u * u); }
				case Ease.InOutCirc: return InOut(t, x => 1f - (float)Math.Sqrt(1f - x * x));
				case Ease.InElastic: return InElastic(t);
				case Ease.OutElastic: return 1f - InElastic(1f - t);
				case Ease.InOutElastic: return InOut(t, InElastic);
				case Ease.InBack: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
				case Ease.OutBack: { var u = t - 1f; return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f; }
				case Ease.InOutBack:
				{
					const float s = BackOvershoot * 1.525f;
					return InOut(t, x => x * x * ((s + 1f) * x - s));
				}
				case Ease.InBounce: return 1f - OutBounce(1f - t);
				case Ease.OutBounce: return OutBounce(t);
				case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) * 0.5f : OutBounce(2f * t - 1f) * 0.5f + 0.5f;
			}
			return t;
		}

		/// <summary>Runs an "in" curve over the first half and its mirror over the second.</summary>
		private static float InOut(float t, Func<float, float> inCurve)
		{
			return t < 0.5f ? inCurve(2f * t) * 0.5f : 1f - inCurve(2f - 2f * t) * 0.5f;
		}

		private static float InElastic(float t)
		{
			if (t == 0f || t == 1f) return t;
			const float s = ElasticPeriod / 4f;
			var u = t - 1f;
			return -(float)(Math.Pow(2, 10 * u) * Math.Sin((u - s) * (2 * Math.PI) / ElasticPeriod));
		}

		private static float OutBounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
