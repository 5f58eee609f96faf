/*
 * Shows a rank symbol made of a wing, an optional numeric design and a mask effect through
 * RankingSymbolView. Init sets the wing and number with the mask off and stores the rank. Play
 * later turns on the mask and effect for that stored rank.
 */
using UnityEngine;

namespace Marine.Menu
{
    /// <summary>
    /// ランキング表示（翼・ナンバー）
    /// エフェクトは順位のバリエーションひとつずつに付けた。
    /// </summary>
    public class RankingSymbolPresenter : MonoBehaviour
    {
        [SerializeField]
        private RankingSymbolView view = null;

        [SerializeField]
        private DesignNumber designNumber = null;

        private int rank;

        public void Init(int no)
        {
            view.SetWing(no);
            view.DisableRankMask();
            view.SetNum(no, designNumber);
            rank = no;
        }

        public void SetSize(int w, int h)
        {
            view.SetSize(w, h);
        }

        /// <summary>
        /// エフェクトの再生を表示物に対して命令する
        /// </summary>
        public void Play()
        {
            view.SetRankMask(rank);
        }
    }
}
