/*
 * Places screen-space labels over null points: Rebuild stores a copy of the existence flags, then
 * for each index either moves the matching label to the point's screen projection plus a pixel
 * offset and shows it, or hides it. SetTextActive(true) re-shows only the labels flagged at the
 * last Rebuild, whereas Reset hides all labels and leaves the flags unchanged.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class NullObjectTextCorePresenter : MonoBehaviour
    {
        [SerializeField] 
        private NullObjectTextCoreView view;
        private NullObjectTextCoreModel model = new NullObjectTextCoreModel();
        
        /// <summary>
        /// A Vector3 literal narrowed to Vector2, so only (25, 2) is added after projection.
        /// </summary>
        private static readonly Vector2 TextOffset = new Vector3(25, 2);

        public void Initialize(bool[] exists, Vector3[] nullPositions)
        {
            Rebuild(exists, nullPositions);
        }

        /// <summary>
        /// テキスト表示設定
        /// </summary>
        public void SetTextActive(bool active)
        {
            if (active)
            {
                for (int i = 0; i < view.TextTransformArray.Length; i++)
                {
                    if (model.IsShow[i])
                    {
                        view.TextTransformArray[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < view.TextTransformArray.Length; i++)
                {
                    view.TextTransformArray[i].gameObject.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// アセットを更新したときのリセット処理
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < view.TextTransformArray.Length; i++)
            {
                view.TextTransformArray[i].gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// 再描画
        /// </summary>
        public void Rebuild(bool[] exists, Vector3[] nullPositions)
        {
            // Copied so that later edits to the caller's array don't change which labels
            // SetTextActive re-shows.
            model.IsShow = (bool[])exists.Clone();
            // The loop runs over the length of nullPositions, so exists and the label array must
            // each be at least that long.
            for (int i = 0; i < nullPositions.Length; i++)
            {
                if (exists[i])
                {
                    view.TextTransformArray[i].gameObject.SetActive(true);
                    
                    Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, nullPositions[i]);
                    view.TextTransformArray[i].transform.position = pos + TextOffset;
                }
                else
                {
                    view.TextTransformArray[i].gameObject.SetActive(false);
                }
            }
        }
    }
}
