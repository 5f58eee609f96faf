/*
 * One reward page that lists point-threshold rewards for a chosen rank. SetRank picks the rank,
 * and Reload then requests its data, builds the rows and shows in the header how many points
 * remain to the next reward. On the player's own rank all rows are built at once and the list
 * scrolls past rewards already reached. Other ranks bind their rows through scroll.Load without
 * scrolling. A failed request returns to the PvPTop scene.
 */
using VELBEVEX;
using Marine.Menu.PvP.Reward;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.PvP;
using System.Linq;
using UniRx;

namespace Marine.Menu
{
    public class PvPPointPage : RankingContentsPage<PointRewardButton>
    {
        [SerializeField] private PvPRewardHeaderInfoPresenter headerInfo;

        [SerializeField] private VerticalLayoutGroup layoutGroup;

        [SerializeField] private RectTransform viewRect;

        /// <summary>
        /// Reload and CreateItems both request and read data by this ID, so it must be set through
        /// SetRank before Reload.
        /// </summary>
        protected int rankId;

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
            SingletonClass<PvPModelManager>.Instance.PvPPointReward(rankId,
            () =>
            {
                var model = SingletonClass<PvPModelManager>.Instance.GetPointRewardModel(rankId);
                CreateItems(model.RewardList);

                // Takes the first reward above the current points, in list order. For example,
                // thresholds 100, 300 and 600 with 350 points give 600 and a gap of 250; once
                // every threshold is reached the gap is 0.
                var nextRewardModel = model.RewardList.FirstOrDefault(reward => reward.RankingPoint > model.RankingPoint);
                var diff = nextRewardModel == null ? 0 : nextRewardModel.RankingPoint - model.RankingPoint;
                headerInfo.SetNextCondition(PvPRewardPresenter.DisplayType.Point, diff);
                headerInfo.SetInfo(PvPRewardPresenter.DisplayType.Point, rankId);

                completedEvent();
            },
            () =>
            {
                // Top画面に戻す
                SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null);
            });
        }


        // Pointはあくまでも上から順に達成していく。
        public override void CreateItems(PvPPointRewardModel.RewardModel[] rewardList)
        {
            // The current points come from the reward model fetched in Reload, so this expects
            // that request to have completed for this rank.
            var isMyRank = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId == rankId;
            var currentRankingPoint = SingletonClass<PvPModelManager>.Instance.GetPointRewardModel(rankId).RankingPoint;

            scroll.Init(View.Scroll, buttonPrefab);



            if (isMyRank)
            {
                // 一度元からあるやつを消す。
                scroll.Clear();
                // 元から生成してあるリスポンによる 
                scroll.Add(rewardList.Length);

                // リストビュー



                for (int i = 0; i < scroll.Items.Count; i++)
                {
                    var item = scroll.Items[i];
                    var model = rewardList[i];
                    item.SetData(model, currentRankingPoint, isMyRank);
                    item.ResetFocus();
                    item.SetEnable(true);

                    if (i == rewardList.Length - 1 && isMyRank)
                    {
                        // Since rewards are reached in order from the top, the count of reached
                        // rows is also the index of the first unreached row.
                        var targetNo = scroll.Items.Count(button => button.AlreadyGet);
                        var maxNo = scroll.Items.Count;
                        // With at least two rewards reached, the list scrolls one Update frame
                        // later so that one reached row stays above the first unreached one. For
                        // example, rows 100 tall with spacing 10, 3 reached of 10 and a 600
                        // viewport give itemHeight 110, moveLength 220, contentSize 1100 and
                        // position 1 - 220 / 500 = 0.56.
                        if (targetNo >= 2)
                        {
                            // 一般位置になるとずらしてしまう。
                            // 決められた位置以上になると下に下げる。
                            Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
                            {
                                var itemHeight = item.gameObject.GetComponent<PointRewardButton>().Rect.sizeDelta.y + layoutGroup.spacing;
                                var moveLength = itemHeight * (targetNo - 1);
                                var contentSize = itemHeight * maxNo;
                                var viewSize = viewRect.sizeDelta.y;
                                var position = 1f - (moveLength) / (contentSize - viewSize);
                                View.Scroll.verticalNormalizedPosition = position;

                            });
                        }
                    }
                }
            }
            else
            {
                scroll.Load(rewardList.Length, (item, index) =>
                {
                    var model = rewardList[index];
                    item.SetData(model, currentRankingPoint, isMyRank);
                    item.ResetFocus();
                    item.SetEnable(true);
                });
            }
        }
    }
}
