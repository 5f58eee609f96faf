/*
 * Shows whether the first strike succeeded: SetAppearance picks the success or failure background
 * and result sprite together and reads the detail text from the matching list. Start hides the
 * background image's object, and this method does not show it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 先制攻撃のUIコントローラ
    /// </summary>
    public class BattleFirstAttackUIController : MonoBehaviour
    {
        [SerializeField]
        [Header("先制攻撃成功時の背景スプライト")]
        private Sprite successBGSprite = null;
        [SerializeField]
        [Header("先制攻撃失敗時の背景スプライト")]
        private Sprite failureBGSprite = null;
        [SerializeField]
        [Header("先制攻撃成功時の結果スプライト")]
        private Sprite successResultSprite = null;
        [SerializeField]
        [Header("先制攻撃失敗時の結果スプライト")]
        private Sprite failureResultSprite = null;
        [SerializeField]
        [Header("先制攻撃成功時 結果詳細文字列リスト")]
        private string[] successResultDetailsArray = null;
        [SerializeField]
        [Header("先制攻撃失敗時 結果詳細文字列リスト")]
        private string[] failureResultDetailsArray = null;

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
        /// <param name="isSuccess"></param>
        /// <param name="resultDetailsIndex"></param>
        public void SetAppearance(bool isSuccess, int resultDetailsIndex)
        {
            if (isSuccess)
            {
                bgImage.sprite = successBGSprite;
                resultImage.sprite = successResultSprite;
                // SetNativeSize resizes the image to the new sprite's own pixel size, since the
                // success and failure sprites need not match.
                resultImage.SetNativeSize();
                // resultDetailsIndex is 1-based: an index of 1 reads element 0, so the index must
                // lie between 1 and this list's length.
                resultDetailsText.text = successResultDetailsArray[resultDetailsIndex - 1];
            }
            else
            {
                bgImage.sprite = failureBGSprite;
                resultImage.sprite = failureResultSprite;
                resultImage.SetNativeSize();
                // The failure list is indexed the same way but may differ in length, so the valid
                // range depends on which branch runs.
                resultDetailsText.text = failureResultDetailsArray[resultDetailsIndex - 1];
            }
        }
    }
}
