using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Marine
{
	/// <summary>
	/// Fades for icons whose sprite has just been loaded.
	/// </summary>
	public static class IconUtility
	{
		private const float FadeTime = 0.25f;

		/// <summary>
		/// 透明から表示までフェードする
		/// </summary>
		public static void FadeInIcon(Image icon)
		{
			icon.color = new Color(1f, 1f, 1f, 0f);
			icon.DOFade(1f, FadeTime);
		}

		/// <summary>
		/// Fades the icon in as a black silhouette, for ships not yet revealed in the gacha.
		/// </summary>
		public static void FadeInIconGacha(Image icon)
		{
			icon.color = new Color(0f, 0f, 0f, 0f);
			icon.DOFade(1f, FadeTime);
		}

		public static void FadeInCanvas(CanvasGroup canvas)
		{
			canvas.alpha = 0f;
			canvas.DOFade(1f, FadeTime);
		}
	}
}
