/*
 * Runs the PvP top screen. It fills the view from PvPModelManager, binds stamina and the banner,
 * and wires the reload, ranking, reward list and opponent buttons. Choosing an opponent loads
 * sally info and moves to PvPConfirm, or to Home on failure. When OnInitialize received true,
 * OnTransitionAnimeCompleted later shows the battle reward popups one after another. The enemy
 * Animator either plays its Start state after a reload or stays shown without animating.
 */
using Marine.Menu.Popup;
using Marine.Menu.Sally;
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using System.Linq;

namespace Marine.Menu.PvP.Top
{
    public class PvPTopPresenter : MonoBehaviour
    {
        [SerializeField]
        private PvPTopView view = null;
        [SerializeField]
        private Animator enemyAnime = null;

        //詳細ポップアップ
        [SerializeField]
        private DetailItemPopupPresenter itemPopupPrefab = null;
        [SerializeField]
        private ConfirmUseIngotPopupPresenter reloadEnemyPopupPrefab = null;
        [SerializeField]
        private PvPRewardPopupPresenter rewardPopupPrefab = null;

        private int battleRewardCount;

        private bool isCheckPopup = false;

        public void OnAwake()
        {
            // Only the first three entries of EnemyButton are touched, so the view needs at least
            // three.
            for (int i = 0; i < 3; i++)
            {
                view.EnemyButton[i].SetFocus(false);
            }
        }

        public void OnInitialize(bool isFromBattle = false)
        {
            isCheckPopup = isFromBattle;
            StaminaModel model = SingletonClass<GameModel>.Instance.PlayerModel.GetStaminaModel(StaminaType.Pvp);
            view.StaminaView.SetTicket(model);
            view.SetOpen(SingletonClass<PvPModelManager>.Instance.IsOpen);
            SetData();

            //バナー画像
            if (SingletonClass<PvPModelManager>.Instance.IsOpen)
            {
                // The banner is made transparent at once, so the texture loaded afterwards fades
                // in over 0.2 seconds.
                view.PvPBanner.Banner.CrossFadeAlpha(0f, 0f, false);

                SingletonClass<PvPModelManager>.Instance.PvPModel.LoadBanner((UnityEngine.Texture tex) =>
                {
                    view.PvPBanner.Banner.texture = tex;
                    view.PvPBanner.Banner.CrossFadeAlpha(1f, 0.2f, false);
                });
            }
        }
        public void OnLoadCompleted()
        {
            // Every click stream here goes through OnClickAsObservableWithTime with 0.5 seconds. A
            // confirmed reload hides the enemy Animator's object and refills the entries, then
            // ReloadAnime reactivates it so the animation restarts.
            view.ReloadButton.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
            {
                ConfirmUseIngotPopupPresenter.Create(reloadEnemyPopupPrefab, () =>
                {
                    enemyAnime.gameObject.SetActive(false);
                    SetData();
                    ReloadAnime();
                });
            });

            view.RankingButton.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
            {
                // Ranking and reward list open their scenes only while PvP is open. Otherwise a
                // localized not-open popup is shown.
                if (SingletonClass<PvPModelManager>.Instance.IsOpen)
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPRanking");
                }
                else
                {
                    PopupWindowManager.Open(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.PvP), VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.NotOpenNow));
                }
            });

            view.RewardListButton.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
            {
                if (SingletonClass<PvPModelManager>.Instance.IsOpen)
                {
                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPReward");
                }
                else
                {
                    PopupWindowManager.Open(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.PvP), VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.NotOpenNow));
                }
            });



            for (int i = 0; i < 3; i++)
            {
                // btnIndex copies i so each handler keeps its own index, since all closures share
                // the single for loop variable.
                var btnIndex = i;
                view.EnemyButton[btnIndex].Button.OnClickAsObservableWithTime(.5f).Subscribe(_ =>
                {
                    SallyModelManager.Instance.Refresh();
                    int enemyId = view.EnemyButton[btnIndex].Id;
                    SingletonClass<PvPModelManager>.Instance.PvPSallyInfo(enemyId, () =>
                    {
                        // MainFleetId becomes a zero-based index by subtracting 1, e.g. fleet 1
                        // gives index 0. It is stored as both FleetIndex and CurrentFleetIndex.
                        SallyModelManager.Instance.FleetIndex = SallyModelManager.Instance.CurrentFleetIndex = SingletonClass<PvPModelManager>.Instance.StageInfoModel.Player.MainFleetId - 1;
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("PvPConfirm");
                    }, () => 
                    {
                        //エラー時はホームへ戻る
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("Home");
                    });
                });
            }
        }

        public void OnTransitionAnimeCompleted()
        {
            if (isCheckPopup)
            {
                float waitTime = .0f;
                // CheckPopup is scheduled through Delay with a waitTime of 0 seconds rather than
                // called directly.
                Observable.Return(Unit.Default).Delay(TimeSpan.FromSeconds(waitTime)).Subscribe(_ =>
                {
                    CheckPopup();
                });
            }
        }

        public void CheckPopup()
        {
            //戦闘結果
            if (SingletonClass<PvPModelManager>.Instance.HasRewardList)
            {
                // battleRewardCount restarts at 0 each time. An empty BattleRewardList shows no
                // popup and does not reach ClearBattleRewardInfo.
                battleRewardCount = 0;
                if (battleRewardCount < SingletonClass<PvPModelManager>.Instance.BattleRewardList.Length)
                {
                    ShowContinuousRewardPopup();
                }
            }
        }

        private void ShowContinuousRewardPopup()
        {
            PvPModelManager.RewardModel model = SingletonClass<PvPModelManager>.Instance.BattleRewardList[battleRewardCount];
            // Each popup's close callback advances battleRewardCount and opens the next, so popups
            // appear one at a time. With two rewards, index 0 then 1 are shown and
            // ClearBattleRewardInfo runs after the second closes.
            PvPRewardPopupPresenter.Create(rewardPopupPrefab, model, () =>
            {
                battleRewardCount++;
                if (battleRewardCount < SingletonClass<PvPModelManager>.Instance.BattleRewardList.Length)
                {
                    ShowContinuousRewardPopup();
                }
                else
                {
                    SingletonClass<PvPModelManager>.Instance.ClearBattleRewardInfo();
                }
            });
        }

        private void SetData()
        {
            view.PvPPlyerInfo.SetPlayerData(SingletonClass<PvPModelManager>.Instance.PvPModel);

            PvPModel.PvPSimpleEnemyModel[] list = SingletonClass<PvPModelManager>.Instance.PvPModel.EnemyList;
            // Entry i of EnemyList goes to EnemyButton[i], so the list length decides how many
            // entries are refreshed.
            for (int i = 0; i < list.Length; i++)
            {
                view.EnemyButton[i].SetData(list[i]);
            }
        }

        public void ReloadAnime()
        {
            enemyAnime.gameObject.SetActive(true);
            enemyAnime.enabled = true;
            // Waits for the first frame on which the Animator reports isInitialized, plays Start,
            // and Take(1) ends the subscription.
            this.UpdateAsObservable().Where(_ => enemyAnime.isInitialized).Take(1).Subscribe(_ =>
            {
                enemyAnime.Play("Start");
            });
        }
        public void ShowEnemy()
        {
            enemyAnime.gameObject.SetActive(true);
            // Disabling the Animator shows the enemy entries without running the Start animation.
            enemyAnime.enabled = false;
        }
    }
}
