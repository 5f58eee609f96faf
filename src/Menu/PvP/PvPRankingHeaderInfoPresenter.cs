/*
 * Connects the ranking header view to the ranking models. Each model setter forwards a single
 * value or the period bounds to PvPRankingHeaderInfoView, and SetView chooses which tab controls
 * are visible from the current tab index. The serialized tab buttons are also exposed through
 * TabButon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP
{
    public class PvPRankingHeaderInfoPresenter : MonoBehaviour
    {
        [SerializeField] private PvPRankingHeaderInfoView view = null;
        [SerializeField] private Button[] tabButton = null;

        public Button[] TabButon
        {
            get { return tabButton; }
        }

        /// <summary>
        /// 「自分付近」ヘッダー情報へ初期化
        /// </summary>
        public void SetCurrentData(PvPRankingInfoModel model)
        {
            // Only RankupRanking reaches the view; a zero value hides the next-grade text and icon
            // there.
            this.view.SetCurrentData(model.RankupRanking);
        }

        /// <summary>
        /// ランキングヘッダーへ初期化
        /// </summary>
        public void SetView(int currentTabIndex, PvPRankingInfoModel.DisplayType displayType = PvPRankingInfoModel.DisplayType.AroundMe)
        {
            // Tab index 0 shows both display-type tabs, hides the single top-ranker button and
            // highlights the tab for displayType: AroundMe hashes to 1, so view tab 1 (array slot
            // 0) turns on. Indexes 1 and 2 hide both tabs and show the single button, and any
            // other index changes nothing.
            switch (currentTabIndex)
            {
                case 0:
                    view.EnableTab(1, true);
                    view.EnableTab(2, true);
                    view.TopRankerSingleButton.SetActive(false);
                    SetTab(displayType.GetHashCode());
                    break;
                case 1:
                    view.EnableTab(1, false);
                    view.EnableTab(2, false);
                    view.TopRankerSingleButton.SetActive(true);
                    break;
                case 2:
                    view.EnableTab(1, false);
                    view.EnableTab(2, false);
                    view.TopRankerSingleButton.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// タブを切り替える
        /// </summary>
        /// <param name="no"></param>
        public void SetTab(int no)
        {
            view.SelectTab(no);
        }

        /// <summary>
        /// グレードを設定する
        /// </summary>
        /// <param name="no"></param>
        public void SetGrade(int no)
        {
            view.SetGrade(no);
        }

        /// <summary>
        /// 前開催ヘッダー情報へ初期化
        /// </summary>
        public void SetPrevData(PvPRankingPreviousModel model)
        {
            this.view.SetPrevData(model.StartTime, model.EndTime);
        }
    }
}
