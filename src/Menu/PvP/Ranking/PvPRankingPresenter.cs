/*
 * Drives the PvP ranking screen through three tabs: the player's current rank, the next rank, and
 * the previous ranking at index 2. OnAwake fills the header and list from the model
 * PvPModelManager returns, then hands tab presses to the base class's ChangePage, which calls
 * Reload. On the current-rank tab, two header buttons switch between a top-ranker list and an
 * around-me list by requesting fresh data. CreateItems rebuilds the list; in around-me mode it
 * also scrolls toward the player's row. displayType is shared state read by CreateItems and
 * Reload, and Reload restores it when a tab fails to load.
 */
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Ranking
{
    public class PvPRankingPresenter : RankingPresenterBase<RankingButton, RankingTabButton>
    {
        [SerializeField] private PvPRankingHeaderInfoPresenter headerInfo;

        [SerializeField] private DetailFriendPopupPresenter detailAccountInfoPopupPrefab;

        [SerializeField] private Button topRankButton;
        public Button TopRankButton { get { return topRankButton; } }

        [SerializeField] private Button similarRankButton;
        public Button SimilarRankButton { get { return similarRankButton; } }

        [SerializeField] private VerticalLayoutGroup layoutGroup;

        [SerializeField] private RectTransform viewRect;

        [SerializeField] private GameObject noRankingText;

        /// <summary>
        /// Starts as AroundMe, so the first build of the current-rank tab follows the around-me
        /// path. The header buttons and Reload overwrite it, and CreateItems reads it to choose a
        /// build path.
        /// </summary>
        private PvPRankingInfoModel.DisplayType displayType = PvPRankingInfoModel.DisplayType.AroundMe;

        /// <summary>
        /// Tab 0 and both header buttons always query this rank ID, while tab 1 uses NextRankId
        /// instead.
        /// </summary>
        private int rankId;

        public override void OnAwake()
        {
            rankId = SingletonClass<PvPModelManager>.Instance.PvPModel.RankId;
            // Unlike Reload, OnAwake makes no PvPRankingInfo call; it builds from whatever model
            // the manager already returns for the current rank in around-me mode.
            var model = SingletonClass<PvPModelManager>.Instance.GetRankingInfoModel(rankId, displayType);

            headerInfo.SetCurrentData(model);

            // 現在のランクの部分だけはできてくれないと困る。errorでページ変えたりするときに困る。
            // 自分のランク
            Tabs[0].SetData(SingletonClass<PvPModelManager>.Instance.PvPModel.RankId);
            // A NextRankId of zero hides the next-rank tab. Otherwise the tab shows that rank with
            // isJoin false, which turns its optional image off.
            if (SingletonClass<PvPModelManager>.Instance.PvPModel.NextRankId == 0)
            {
                // ネクスト非表示
                Tabs[1].gameObject.SetActive(false);
            }
            else
            {
                // ネクスト
                Tabs[1].SetData(SingletonClass<PvPModelManager>.Instance.PvPModel.NextRankId, false);
            }

            // スクロールビュー内に生成する
            CreateItems(model.RankingList);

            Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
            {
                // Scrollviewの方がnext frameでProperties(サイズとかレイアウト)が確定する。
                // するとNormalized positionが変わってしまう。
                headerInfo.SetView(currentTabIndex, displayType);
            });
            // currentTabIndex is still 0 here, so the current-rank tab starts selected; later
            // presses go through ChangePage to Reload.
            SetTabObserver(ChangePage, currentTabIndex);
        }

        public override void OnLoadCompleted()
        {
            // Ignored unless tab 0 is showing and the list is not already top rankers. displayType
            // changes before the request, and a failed request leaves for PvPTop instead of
            // restoring it.
            headerInfo.TabButon[0].OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                if (currentTabIndex != 0) return;
                if (displayType == PvPRankingInfoModel.DisplayType.TopRanker) return;
                displayType = PvPRankingInfoModel.DisplayType.TopRanker;
                SingletonClass<PvPModelManager>.Instance.PvPRankingInfo(rankId, displayType,
                 () =>
                 {
                     var model = SingletonClass<PvPModelManager>.Instance.GetRankingInfoModel(rankId, displayType);
                     // Top表示に切り替える
                     headerInfo.SetCurrentData(model);
                     headerInfo.SetView(currentTabIndex, displayType);
                     CreateItems(model.RankingList);
                 },
                 () =>
                 {
                     // Top画面に戻す
                     SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null);
                 });
            });
            // Mirrors the button above, running the same request and rebuild for the around-me
            // list.
            headerInfo.TabButon[1].OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                if (currentTabIndex != 0) return;
                if (displayType == PvPRankingInfoModel.DisplayType.AroundMe) return;
                displayType = PvPRankingInfoModel.DisplayType.AroundMe;
                SingletonClass<PvPModelManager>.Instance.PvPRankingInfo(rankId, displayType,
                 () =>
                 {
                     var model = SingletonClass<PvPModelManager>.Instance.GetRankingInfoModel(rankId, displayType);
                     // そのまま表示
                     headerInfo.SetCurrentData(model);
                     headerInfo.SetView(currentTabIndex, displayType);
                     CreateItems(model.RankingList);
                 },
                () =>
                {
                    // Top画面に戻す
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPTop", null);
                });
            });
        }

        public override void CreateItems(RankingModel[] rankingList)
        {
            // An empty list shows the no-ranking text, and the list is still rebuilt with zero
            // rows.
            noRankingText.SetActive(rankingList.Length == 0);

            // TopじゃないところはFirstOrDefultで取りたい。まるごともう一回新しくさせる。
            var isAroundMeTab = displayType == PvPRankingInfoModel.DisplayType.AroundMe && currentTabIndex == 0;

            // Every case except around-me on tab 0 binds rows through scroll.Load's per-index
            // callback with no scroll adjustment; the animation starts once the callback reaches
            // the last index.
            if (isAroundMeTab == false)
            {
                scroll.Init(View.Scroll, buttonPrefab, false);
                scroll.Load(rankingList.Length, (item, index) =>
               {
                   var model = rankingList[index];
                   item.SetData(model);
                   item.ResetFocus();
                   item.SetEnable(true);

                   // Marks the player's own row by friend code. SetSelfImage also sets IsPlayer,
                   // which the around-me path uses to find that row.
                   if (model.UserInfo.FriendCode == SingletonClass<GameModel>.Instance.PlayerModel.Code)
                   {
                       item.SetSelfImage();
                   }
                   // Tapping a row first resets focus and enable state on all rows, then opens a
                   // close-only detail popup for that row's user.
                   item.SetObserver(() =>
                   {
                       ResetDisp();
                       DetailFriendPopupPresenter.Create(detailAccountInfoPopupPrefab, model.UserInfo, DetailFriendPopupType.CloseOnly);
                   });
                   if (rankingList.Length - 1 == index)
                   {
                       PlayAnimation();
                   }
               });
            }
            else
            {
                // Clears and re-adds every row up front so all rows exist at once, letting the
                // player's index be found once the last row is bound.
                scroll.Clear();
                scroll.Init(View.Scroll, buttonPrefab, false);
                scroll.Add(rankingList.Length);
                for (int i = 0; i < scroll.Items.Count; i++)
                {
                    var item = scroll.Items[i];
                    var model = rankingList[i];
                    item.SetData(model);
                    item.ResetFocus();
                    item.SetEnable(true);

                    if (model.UserInfo.FriendCode == SingletonClass<GameModel>.Instance.PlayerModel.Code)
                    {
                        item.SetSelfImage();
                    }

                    if (i == rankingList.Length - 1)
                    {
                        // Pairs each row with its index and takes the first row flagged IsPlayer.
                        // FirstOrDefault gives 0 when the player is not listed, which skips the
                        // scroll below.
                        var targetNoList = scroll.Items.Select((button, index) => new Pair<int, RankingButton>(index, button)).Where(button => button.Value.IsPlayer).Select(button => button.Index);
                        var targetNo = targetNoList.FirstOrDefault();
                        var maxNo = scroll.Items.Count;
                        // Scrolls only when the player is the third row or lower, reading sizes
                        // one Update frame later, as OnAwake does for the header.
                        if (targetNo >= 2)
                        {
                            // 一般位置になるとずらしてしまう。
                            // 決められた位置以上になると下に下げる。
                            Observable.NextFrame(FrameCountType.Update).Subscribe(_ =>
                            {
                                var itemHeight = item.gameObject.GetComponent<RankingButton>().Rect.sizeDelta.y + layoutGroup.spacing;
                                var moveLength = itemHeight * (targetNo - 1);
                                var contentSize = itemHeight * maxNo - layoutGroup.spacing;
                                var viewSize = viewRect.sizeDelta.y - layoutGroup.spacing / maxNo * (targetNo);

                                // Scrolls so the row just above the player sits at the top, where
                                // 1 means the top of the list. For example, rows 100 tall with
                                // spacing 10, player index 5 of 20 and a 600 viewport give
                                // itemHeight 110, moveLength 440, contentSize 2190 and viewSize
                                // 597.5. The position is then 1 - 440 / 1592.5, about 0.72.
                                var position = 1f - (moveLength) / (contentSize - viewSize);
                                View.Scroll.verticalNormalizedPosition = position;
                            });
                        }

                        // Runs once after the last row is bound, whether or not a scroll was
                        // scheduled.
                        PlayAnimation();
                    }
                }
            }


        }

        private void PlayAnimation()
        {
            scroll.ForLoop((item, num) =>
            {
                item.PlayAnimation();
            });
        }

        /// <summary>
        /// Reports success through completedEvent, which ChangePage uses to roll back the tab on
        /// failure. displayType is saved first so that a failed request can put it back.
        /// </summary>
        public override void Reload(LoadCompleteDelegate completedEvent)
        {
            var prevDisplayType = displayType;
            // もし過去ランキングだったら
            if (currentTabIndex == 2)
            {
                // Tab 2 uses the cached previous model when HasPreviousRanking is set, and
                // otherwise requests it first. Switching to TopRanker makes CreateItems build this
                // list through the Load path.
                displayType = PvPRankingInfoModel.DisplayType.TopRanker;
                // 前回ランキング
                if (SingletonClass<PvPModelManager>.Instance.HasPreviousRanking)
                {
                    var prevModel = SingletonClass<PvPModelManager>.Instance.RankingPreviousModel;
                    headerInfo.SetPrevData(prevModel);
                    headerInfo.SetView(currentTabIndex, PvPRankingInfoModel.DisplayType.AroundMe);     // 周辺で固定にしている
                    // The grade comes from the previous model's own rank ID, not the current one.
                    headerInfo.SetGrade(prevModel.RankId);
                    CreateItems(prevModel.RankingList);
                    completedEvent.Invoke(true);
                }
                else
                {
                    SingletonClass<PvPModelManager>.Instance.PvPRankingPrevious(
                    () =>
                    {
                        var prevModel = SingletonClass<PvPModelManager>.Instance.RankingPreviousModel;
                        headerInfo.SetPrevData(prevModel);
                        headerInfo.SetView(currentTabIndex, PvPRankingInfoModel.DisplayType.AroundMe);     // 周辺で固定にしている
                        headerInfo.SetGrade(prevModel.RankId);
                        CreateItems(prevModel.RankingList);
                        completedEvent.Invoke(true);
                    },
                     () =>
                     {
                         // ChangePage's rollback runs inside this call, before displayType is
                         // restored.
                         completedEvent.Invoke(false);
                         displayType = prevDisplayType;
                     });
                }
            }
            else
            {
                // ユーザーが現在所属するランクIDと、次のランクのID
                var targetRankId = currentTabIndex == 0 ? rankId : SingletonClass<PvPModelManager>.Instance.PvPModel.NextRankId;
                // The next-rank tab always lists top rankers, while tab 0 keeps whichever mode the
                // header buttons last chose.
                if (currentTabIndex != 0)
                {
                    displayType = PvPRankingInfoModel.DisplayType.TopRanker;
                }
                SingletonClass<PvPModelManager>.Instance.PvPRankingInfo(targetRankId, displayType,
                () =>
                {
                    var model = SingletonClass<PvPModelManager>.Instance.GetRankingInfoModel(targetRankId, displayType);
                    headerInfo.SetCurrentData(model);

                    headerInfo.SetView(currentTabIndex, displayType);
                    CreateItems(model.RankingList);
                    completedEvent.Invoke(true);
                },
                () =>
                {
                    completedEvent.Invoke(false);
                    displayType = prevDisplayType;
                });
            }
        }
    }
}
