/*
 * Displays the air-superiority result: SetAppearance picks one of three background sprites by
 * band, and a result sprite and detail string by the enum's numeric value. Start hides the
 * background image's object, and nothing here shows it again, so visibility is left to whatever
 * drives this UI.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 会敵時の制空権UIコントローラ
    /// </summary>
    public class BattleAirSuperiorityUIController : MonoBehaviour
    {
        [SerializeField]
        [Header("制空権劣勢時の背景スプライト")]
        private Sprite lowBGSprite = null;
        [SerializeField]
        [Header("制空権均衡時の背景スプライト")]
        private Sprite normalBGSprite = null;
        [SerializeField]
        [Header("制空権優勢時の背景スプライト")]
        private Sprite highBGSprite = null;
        [SerializeField]
        [Header("制空権の結果スプライト")]
        private Sprite[] airSuperioritySpriteArray = null;
        [SerializeField]
        [Header("制空権 結果詳細文字列リスト")]
        private string[] airSuperiorityResultArray = null;

        [SerializeField]
        [Header("背景イメージ")]
        private Image bgImage = null;
        [SerializeField]
        [Header("結果イメージ")]
        private Image resultImage = null;
        [SerializeField]
        [Header("結果詳細テキスト")]
        private Text resultDetailsText = null;

        private void Start()
        {
            bgImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// ビジュアルを整える
        /// </summary>
        /// <param name="airSuperiorityType"></param>
        public void SetAppearance(BattleAirSuperiorityType airSuperiorityType)
        {
            switch (airSuperiorityType)
            {
                case BattleAirSuperiorityType.Low:
                case BattleAirSuperiorityType.VeryLow:
                    bgImage.sprite = lowBGSprite;
                    break;
                case BattleAirSuperiorityType.Normal:
                    bgImage.sprite = normalBGSprite;
                    break;
                case BattleAirSuperiorityType.VeryHigh:
                case BattleAirSuperiorityType.High:
                    bgImage.sprite = highBGSprite;
                    break;
                // Any value outside the five listed returns early, leaving the background, result
                // sprite and text as they were.
                default:
                    return;
            }

            // Both arrays are read at the enum value minus one, so a member whose value is 3 uses
            // element 2. Their order must follow the enum, and their length must cover its largest
            // listed value.
            int index = (int)airSuperiorityType;
            resultImage.sprite = airSuperioritySpriteArray[index - 1];
            resultImage.SetNativeSize();

            resultDetailsText.text = airSuperiorityResultArray[index - 1];
        }
    }
}
