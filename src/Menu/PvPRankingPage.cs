/*
 * A reward page that lists ranking-place rewards for a chosen rank. SetRank selects the rank, and
 * Reload then requests its reward data, builds rows through scroll.Load and passes the player's
 * current ranking to the header. A failed request returns to the PvPTop scene.
 */
using UnityEngine;

using Marine.Menu.PvP.Reward;
using UnityEngine.UI;
using Marine.Menu.PvP;

namespace Marine.Menu
{
    public class PvPRankingPage : RankingContentsPage<RankingRewardButton>
    {
        /// <summary>
        /// Reload requests and reads rewards by this ID, so it must be set through SetRank before
        /// Reload.
        /// </summary>
        protected int rankId;

        [SerializeField] private PvPRewardHeaderInfoPresenter headerInfo;

        public int Id { get; private set; }

        /// <summary>
        /// Set This ID. This Is Was Decided by programmer.
        /// </summary>
        /// <param name="no">id</param>
        public void SetId(int no)
        {
            Id = no;
        }

        public void SetRank(int no)
        {
            rankId = no;
        }

        public override void Reload(CompletedDelegate completedEvent)
        {
            SingletonClass<PvPModelManager>.Instance.PvPRankingReward(rankId,
            () =>
            {
                var model = SingletonClass<PvPModelManager>.Instance.GetRankingRewardModel(rankId);
                CreateItems(model.RewardList);
                headerInfo.SetNextCondition(PvPRewardPresenter.DisplayType.Ranking, SingletonClass<PvPModelManager>.Instance.PvPModel.Ranking);
                headerInfo.SetInfo(PvPRewardPresenter.DisplayType.Ranking, rankId);

                completedEvent();
            },
            () =>
            {
                // Top画面に戻す
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null);
            });

        }

        // RankingPageの時は、すでに達成しているかどうかを表す
        // 例えば、一位を獲得した際、二位の下には、達成済みマークは出さない。現在値を出さない
        public override void CreateItems(PvPRankingRewardModel.RewardModel[] rewardList)
        {
            // Each row receives the player's current ranking and whether this page is the player's
            // own rank. Unlike the point page, there is no scroll adjustment here.
            var isYourRankId = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId == rankId;
            scroll.Init(View.Scroll, buttonPrefab);
            scroll.Load(rewardList.Length, (item, index) =>
            {
                var model = rewardList[index];
                item.SetData(model, SingletonClass<PvPModelManager>.Instance.PvPModel.Ranking, isYourRankId);
                item.ResetFocus();
                item.SetEnable(true);
            });
        }
    }
}
