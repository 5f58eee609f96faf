// Stand-in for DOTween's UI shortcuts (DG.Tweening.DOTweenModuleUI): DO* tweens on RectTransform, Graphic
// (Image, RawImage, Text), Image, CanvasGroup and ScrollRect. The tween's target is the object it was called on.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.anchoredPosition.x, x =>
			{
				target.anchoredPosition = new Vector2(snapping ? (float)System.Math.Round(x) : x, target.anchoredPosition.y);
			}, endValue, duration);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.anchoredPosition.y, y =>
			{
				target.anchoredPosition = new Vector2(target.anchoredPosition.x, snapping ? (float)System.Math.Round(y) : y);
			}, endValue, duration);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Tweens.Vector2Tween(target, () => target.sizeDelta, x =>
			{
				target.sizeDelta = snapping ? new Vector2((float)System.Math.Round(x.x), (float)System.Math.Round(x.y)) : x;
			}, endValue, duration);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Tweens.FloatTween(target, () => target.color.a, a =>
			{
				var c = target.color;
				target.color = new Color(c.r, c.g, c.b, a);
			}, endValue, duration);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			endValue = endValue > 1f ? 1f : endValue < 0f ? 0f : endValue;
			return Tweens.FloatTween(target, () => target.fillAmount, x => target.fillAmount = x, endValue, duration);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Tweens.FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration, bool snapping = false)
		{
			return Tweens.FloatTween(target, () => target.verticalNormalizedPosition, y =>
			{
				target.verticalNormalizedPosition = snapping ? (float)System.Math.Round(y) : y;
			}, endValue, duration);
		}
	}
}
