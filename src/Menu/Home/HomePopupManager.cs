/*
 * Shows the home screen's pending popups from data cached in HomeModel. Each Check method opens
 * its popup only when HomeModel holds something to show, clears that data so it appears once, and
 * calls its callback when done, or at once when there is nothing. Callers can chain the checks
 * through these callbacks. ShowVipRankup forwards to the serialized VipRankup component.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using VELBEVEX;
using VELBEVEX.Text;
using Marine.Menu.PvP;
using Marine.Menu.Competition;
using Marine.Menu.Popup;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ホームのポップアップを管理するクラス
    /// </summary>
    public class HomePopupManager : MonoBehaviour
    {
        /// <summary>
        /// Needs at least three prefabs: index 0 for the Top popup, 1 for ChangeRank and 2 for
        /// Next.
        /// </summary>
        [SerializeField] private PvPResultPopupPresenter[] pvpResultPopupPrefab;
        [SerializeField] private CompetitionRewardPopupPresenter competitionResultPopupPrefab;
        [SerializeField] NewsPopupPresenter newsPrefab;
        [SerializeField] private VipRankup vipRankup;


        public void CheckPvPPopup(Action onComplete)
        {
            if(HomeModel.Instance.PvPResult != null)
            {
                var duration = 0.0f;
                this.DelayTime(duration)
                    .Subscribe((_) =>
                    {
                        // The popups run Top, then ChangeRank, then Next, each opened from the
                        // previous one's close callback.
                        PvPResultPopupPresenter.Create(
                        pvpResultPopupPrefab[0],
                        HomeModel.Instance.PvPResult,
                        PvPResultPopupPresenter.AppearanceType.Top,
                        () =>
                        {
                            // Any rank state other than Stay adds the ChangeRank popup, giving
                            // three popups instead of two.
                            if (HomeModel.Instance.PvPResult.ChangeRankState != PvPResultModel.RankState.Stay)
                            {
                                PvPResultPopupPresenter.Create(
                                    pvpResultPopupPrefab[1],
                                    HomeModel.Instance.PvPResult,
                                    PvPResultPopupPresenter.AppearanceType.ChangeRank,
                                    () =>
                                    {
                                        PvPResultPopupPresenter.Create(
                                            pvpResultPopupPrefab[2],
                                            HomeModel.Instance.PvPResult, PvPResultPopupPresenter.AppearanceType.Next,
                                            () =>
                                            {
                                                // Every popup in the chain reads PvPResult, so it is
                                                // cleared only after the last one closes.
                                                HomeModel.Instance.PvPResult = null;
                                                onComplete();
                                            });
                                    });
                            }
                            else
                            {
                                PvPResultPopupPresenter.Create(
                                    pvpResultPopupPrefab[2],
                                    HomeModel.Instance.PvPResult, PvPResultPopupPresenter.AppearanceType.Next,
                                    () =>
                                    {
                                        HomeModel.Instance.PvPResult = null;
                                        onComplete();
                                    });
                            }
                        });
                    });
            }
            else
            {
                onComplete();
            }
        }

        public void CheckCompetitionPopup(Action onComplete)
        {
            if (HomeModel.Instance.CompetitionResult != null)
            {
                var duration = 0.0f;
                this.DelayTime(duration)
                    .Subscribe((__) =>
                    {
                        CompetitionRewardPopupPresenter.Create(
                            competitionResultPopupPrefab, HomeModel.Instance.CompetitionResult,
                            () =>
                            {
                                // Cleared before onComplete, so a later check does not show the
                                // same result again.
                                HomeModel.Instance.CompetitionResult = null;
                                onComplete();
                            });
                    });
            }
            else
            {
                onComplete();
            }
        }

        public void CheckFriendPointPopup(Action onComplete)
        {
            // Only a positive point gain triggers the popup; a request count on its own does not.
            if (HomeModel.Instance.FriendResultGetFriendPoint > 0)
            {
                string title = TextManager.Get(VELBEVEX.Text.Home.FriendCoinGetTitle);
                // The format text gets the request count as {0} and the point gain as {1}.
                string dis = string.Format(TextManager.Get(VELBEVEX.Text.Home.FriendCoinGetText), HomeModel.Instance.FriendResultRequestCount, HomeModel.Instance.FriendResultGetFriendPoint);
                PopupWindowManager.Open(title, dis, () => { onComplete(); }, false);
                // Reset right after opening rather than on close; the message was already
                // formatted, so the popup text is unaffected.
                HomeModel.Instance.ResetFriendResult();
            }
            else
            {
                onComplete();
            }
        }

        /// <summary>
        /// お知らせ用のポップアップを画面に出す
        /// </summary>
        /// <param name="completeEvent">完了時に実行するイベント</param>
        public void CheckNewsPopup(Action completeEvent)
        {
            //お知らせ
            //通信が完了した時点で取得したお知らせが１件でもあった場合
            if (HomeModel.Instance.NewsCount > 0)
            {
                // A new instance for each popup; the close callback destroys it before
                // completeEvent runs.
                NewsPopupPresenter newsPopup = Instantiate(newsPrefab);
                PopupWindow popup =
                    PopupWindowManager.Open(newsPopup, () =>
                    {
                        Destroy(newsPopup.gameObject);
                        completeEvent();
                    });
                // Init receives a callback that closes the window, so the presenter's own close
                // goes through the popup's close callback above.
                newsPopup.Init(() => popup.Close());
            }
            else
            {
                completeEvent();
            }
        }

        /// <summary>
        /// VIPランクアップ表示
        /// </summary>
        public void ShowVipRankup(int vipRank, int iconId, Action endEvent = null)
        {
            // endEvent is passed on as given, including null.
            vipRankup.Init(vipRank, iconId, endEvent);
        }
    }
}
