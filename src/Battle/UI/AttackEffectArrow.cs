/*
 * Plays a one-shot UI arrow: it tints head and body by side, stretches the body until head plus
 * body reach scale times their combined height, collapses the body toward the head while both
 * fade, then destroys its own object.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace Marine.Battle.UI
{
	/// <summary>
	/// 矢印型の攻撃エフェクトを制御するクラス
	/// </summary>
	public class AttackEffectArrow : MonoBehaviour
	{
		[SerializeField]
		private RectTransform arrowHeadTr;

		[SerializeField]
		private RectTransform arrowBodyTr;

		[SerializeField, ColorUsage(true)]
		private Color playerArrowColor;

		[SerializeField, ColorUsage(true)]
		private Color enemyArrowColor;

		public void DOScale(float scale, float durationToExpand, float durationToShrink, bool isPlayer = true)
		{
			var arrowHeadImage = this.arrowHeadTr.GetComponent<RawImage>();
			var arrowBodyImage = this.arrowBodyTr.GetComponent<RawImage>();

			if (isPlayer)
			{
				arrowHeadImage.color = playerArrowColor;
				arrowBodyImage.color = playerArrowColor;
			}
			else
			{
				arrowHeadImage.color = enemyArrowColor;
				arrowBodyImage.color = enemyArrowColor;
			}

			var headHeight = arrowHeadTr.sizeDelta.y;
			var arrowBodyHeight = arrowBodyTr.sizeDelta.y;
			// Example: head 20, body 80 and scale 2 give an expected height of 200, a body scale
			// of (200-20)/80 = 2.25, and a head moved to 180.
			var expectedHeight = (headHeight + arrowBodyHeight) * scale;
			var expectedBodyScaleRate = (expectedHeight - headHeight) / arrowBodyHeight;

			var sequence = DOTween.Sequence();
			sequence.Append(arrowBodyTr.DOScaleY(expectedBodyScaleRate, durationToExpand));
			sequence.Join(arrowHeadTr.DOAnchorPosY((expectedBodyScaleRate * arrowBodyHeight), durationToExpand));
			sequence.Join(
				DOTween.To((x) =>
				{
					// The UV height follows the body's scale so the texture repeats instead of
					// stretching.
					arrowBodyImage.uvRect = new Rect(0.0f, 0.0f, 1.0f, x);
				}, 1.0f, expectedBodyScaleRate, durationToExpand));
			sequence.AppendCallback(() =>
			{
				// 矢印の伸びる根本を固定する
				arrowBodyTr.pivot = new Vector2(0.5F, 1.0F);
				arrowBodyTr.anchoredPosition = new Vector2(0F, expectedBodyScaleRate * arrowBodyHeight);
			});


			sequence.Append(arrowBodyTr.DOScaleY(0, durationToShrink));
			sequence.Join(
				DOTween.To((x) =>
				{
					arrowBodyImage.uvRect = new Rect(0.0f, 0.0f, 1.0f, x);
				}, expectedBodyScaleRate, 0.0f, durationToShrink));
			sequence.Join(arrowHeadImage.DOFade(0, durationToShrink));
			sequence.Join(arrowBodyImage.DOFade(0, durationToShrink));

			// The arrow removes itself, so each call needs a fresh instance.
			sequence.AppendCallback(() => Destroy(this.gameObject));
			sequence.Play();
		}
	}
}
