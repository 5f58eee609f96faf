/*
 * Displays how the fleets met: SetAppearance chooses a background by advantage, and an approach
 * sprite and detail string by the enum's numeric value. Start hides the background image's object,
 * and setting sprites here does not reactivate it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 会敵方法のUIコントローラ
    /// </summary>
    public class BattleApproachTypeUIController : MonoBehaviour
    {
        [SerializeField]
        [Header("不利時の背景スプライト")]
        private Sprite lowBGSprite = null;
        [SerializeField]
        [Header("均衡時の背景スプライト")]
        private Sprite normalBGSprite = null;
        [SerializeField]
        [Header("有利時の背景スプライト")]
        private Sprite highBGSprite = null;
        [SerializeField]
        [Header("会敵方法スプライト")]
        private Sprite[] approachTypeSpriteArray = null;
        [SerializeField]
        [Header("会敵方法詳細文字列リスト")]
        private string[] approachTypeDetailsArray = null;

        [SerializeField]
        [Header("背景イメージ")]
        private Image bgImage = null;
        [SerializeField]
        [Header("会敵方法イメージ")]
        private Image approachTypeImage = null;
        [SerializeField]
        [Header("会敵方法詳細テキスト")]
        private Text approachTypeDetailsText = null;

        private void Start()
        {
            bgImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// ビジュアルを整える
        /// </summary>
        /// <param name="approachType"></param>
        public void SetAppearance(BattleApproachType approachType)
        {
            switch (approachType)
            {
                case BattleApproachType.TDisadvantage1:
                    bgImage.sprite = lowBGSprite;
                    break;
                case BattleApproachType.TAdvantage1:
                    bgImage.sprite = highBGSprite;
                    break;
                // Every value other than the two named ones, including unlisted values, falls back
                // to the neutral background. There is no early return, so the image and text below
                // are still updated.
                default:
                    bgImage.sprite = normalBGSprite;
                    break;
            }

            // The arrays are 1-based relative to the enum: a value of 2 reads element 1, so the
            // value must be at least 1 and no greater than each array's length.
            int index = (int)approachType;
            approachTypeImage.sprite = approachTypeSpriteArray[index - 1];
            approachTypeImage.SetNativeSize();

            approachTypeDetailsText.text = approachTypeDetailsArray[index - 1];
        }
    }
}
