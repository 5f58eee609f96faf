/*
 * Builds the visual parts of a rank symbol: a wing sprite chosen by rank, a mask image with an
 * effect Animator for ranks below 4, and an instantiated DesignNumber for ranks above 3. Sprites
 * come from the wingSp and rankMaskSp arrays, indexed by rank.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Marine.Menu
{
    public class RankingSymbolView : MonoBehaviour
    {
        //翼
        [SerializeField]
        private Image wing;

        //マスク
        [SerializeField]
        private Image rankMaskImage;

        [SerializeField]
        private Animator effectAnime;

        //順位
        [SerializeField]
        private Sprite[] wingSp;

        //順位
        [SerializeField]
        private Sprite[] rankMaskSp;

        [SerializeField]
        private RectTransform designNuberBase = null;

        private DesignNumber designNumber;

        public Image RankMaskImage
        {
            get { return rankMaskImage; }
        }

        public Sprite[] RankMaskSp
        {
            get { return rankMaskSp; }
        }

        public void SetWing(int no)
        {
            //0,1,2,3～
            if (no < 4)
            {
                // Ranks 0 to 3 index wingSp directly and every higher rank shares wingSp[4], so
                // the array needs at least five sprites.
                wing.sprite = wingSp[no];
            }
            else
            {
                wing.sprite = wingSp[4];
            }
        }

        /// <summary>
        /// マスク
        /// </summary>
        /// <param name="no"></param>
        public void SetRankMask(int no)
        {
            // Ranks of 4 and above leave the mask and effect as DisableRankMask left them.
            if (no < 4)
            {
                rankMaskImage.gameObject.SetActive(true);
                effectAnime.enabled = true;
                rankMaskImage.sprite = rankMaskSp[no];
            }
        }

        public void DisableRankMask()
        {
            rankMaskImage.gameObject.SetActive(false);
            effectAnime.enabled = false;
        }

        /// <summary>
        /// 画像数字対応ランキング
        /// </summary>
        /// <param name="number"></param>
        public void SetNum(int no, DesignNumber dNumber)
        {
            // Only ranks above 3 get a DesignNumber. Without one, SetSize does nothing.
            if (no > 3)
            {
                designNumber = Instantiate(dNumber, designNuberBase, false);
                designNumber.SetNo(no);
            }

        }

        public void SetSize(int w, int h)
        {
            if (designNumber != null)
            {
                designNumber.SetSize(w, h);
            }
        }
    }
}
