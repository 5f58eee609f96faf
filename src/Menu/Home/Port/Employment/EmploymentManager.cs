/*
 * Drives the crew hiring screen by tying the EmploymentModel singleton, which holds the listing
 * and sends the network requests, to the view and to the button, popup and tab presenters.
 * OnInitialize fixes the town and requests the list. On success it sets up tabs, VIP info, crew
 * buttons and the selected crew panel, then reports the load as complete. OnLoadCompleted wires
 * the list refresh, the page tabs, the hire button and a countdown redrawn at most once a second.
 * Selection lives in the model: the button callback writes it and the hire button reads it back.
 * Network errors at level Others show a popup that returns to the previous menu.
 */
using System;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentManager : MenuSceneBase
    {
        [SerializeField]
        EmploymentView view;

        [SerializeField]
        EmploymentButtonPresenter employmentButtonPresenter;

        [SerializeField]
        EmploymentPopupPresenter employmentPopupPresenter;

        [SerializeField]
        EmploymentTabPresenter employmentTabPresenter;

        #region MenuSceneBase

        public override string SceneName
        {
            get
            {
                return "TownEmployment";
            }
        }

        /// <summary>
        /// loadCompletedEvent is called only in the success callback, so a failed list request
        /// never reports the load as done; only errors at level Others produce a popup.
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // ロード中に町を移動している可能性もあるので、ここで保持
            var townId = SingletonClass<TownModel>.Instance.TownId;

            // モデルの初期化
            SingletonClass<EmploymentModel>.Instance.Initialize(townId);
            // The rest-time display is reset before the request goes out.
            view.ClearListUpdateRestTime();

            //　クルーリスト取得のリクエストを送る(成功したらロード完了)
            SingletonClass<EmploymentModel>.Instance.SendJobCrewListRequest(
                () =>
                {
                    employmentTabPresenter.OnInitialize();
                    // Reads the model's TownId, which holds the value captured before loading, not
                    // a fresh TownModel value, so a town change during loading does not move the
                    // selected tab.
                    employmentTabPresenter.SetTabIndex(SingletonClass<EmploymentModel>.Instance.TownId);
                    view.ShowVipInfo(SingletonClass<EmploymentModel>.Instance.IsVipEffected, SingletonClass<EmploymentModel>.Instance.CrewRarity);
                    RefreshCrewButtons();

                    // クルーリストの退避
                    EmployableCrewModel firstCrew = SingletonClass<EmploymentModel>.Instance.GetSelectedCrewModel();
                    // The list request sets the selection to the first crew, so this shows the top
                    // entry, or null when the list came back empty, because the old selection ids
                    // then match nothing.
                    view.ShowSelectedCrewInfo(firstCrew);

                    // The subscription is made inside the success path, so tab changes are only
                    // handled after the first list has loaded.
                    employmentTabPresenter.OnCountryChangeAsObservable
                        .Subscribe(
                        (int countryId) =>
                        {
                            // Reloads only when the chosen id differs from the current town, so
                            // picking the active tab again sends no request.
                            if(SingletonClass<EmploymentModel>.Instance.TownId != countryId)
                            {
                                LoadCrewList(countryId);
                            }
                        });

                    loadCompletedEvent();
                },
                (ex) => {
                    // システムエラー時 ポップしメニューに戻る
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message, () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                        });
                    }
                });
        }

        protected override void OnLoadCompleted()
        {
            // 一覧更新ボタンon cliclk
            view.UpdateListButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                // A rest time of zero or less means the scheduled refresh is due, and the list is
                // reloaded for the current town after a yes/no prompt. Otherwise an early refresh
                // goes through the charge-item popup and SendJobCrewUpdateRequest, which picks a
                // ticket or ingots as payment.
                if (SingletonClass<EmploymentModel>.Instance.GetRestTimeToReload().TotalSeconds <= 0)
                {
                    PopupWindowManager.OpenSelect("クルー雇用", "更新時間を経過しています。\nリストの更新を行いますか？", () =>
                    {
                        // 一覧更新をリクエスト
                        LoadCrewList(SingletonClass<EmploymentModel>.Instance.TownId);
                    });
                }
                else
                {
                    // 確認ポップアップを開く
                    employmentPopupPresenter.OpenUseChargeItemPopup(() =>
                    {
                        // 一覧更新をリクエスト
                        SingletonClass<EmploymentModel>.Instance.SendJobCrewUpdateRequest(
                            () =>
                            {
                                // The update request has already replaced the list and reset the
                                // selection to the first entry, so rebuilding the buttons is
                                // enough here.
                                RefreshCrewButtons();
                                PopupWindowManager.Open("クルー雇用", "リストが更新されました");
                            },
                            (ex) => {
                                // システムエラー時 ポップしメニューに戻る
                                if (ex.ErrorLevel == ErrorLevel.Others)
                                {
                                    PopupWindowManager.NetworkError(ex.Message, () =>
                                    {
                                        SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                    });
                                }
                            });
                    });
                }
            });

            // 選択中クルー情報-左ページタブ
            view.SelectedCrewLeftTabButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                view.ActivateSelectedCrewLeftTab();
            });

            // 選択中クルー情報-右ページタブ
            view.SelectedCrewRightTabButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                view.ActivateSelectedCrewRightTab();
            });

            // 雇用するボタン
            view.BuyCrewButton.OnClickAsObservableWithTime(1).Subscribe(_ =>
            {
                // Hiring checks run in order: a selection must exist, the owned-crew limit must
                // not be reached, and the crew's currency and ration costs must be covered. Only
                // then does the confirm popup open.
                EmployableCrewModel selectedCrew = SingletonClass<EmploymentModel>.Instance.GetSelectedCrewModel();
                // Null after the last listed crew has been hired, or when the list came back
                // empty.
                if (selectedCrew == null)
                {
                    PopupWindowManager.Error("クルーを選択してください");
                    return;
                }

                if (IsCrewCountLimitOver())
                {
                    // The counts are read again only to show them in the popup, whose callback
                    // switches to the FleetCrewSell scene.
                    int crewCount = SingletonClass<GameModel>.Instance.CrewModelList.Count;
                    int maxCrewCount = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.CrewCount;
                    employmentPopupPresenter.OpenCrewCountLimitOverPopup(crewCount, maxCrewCount, () =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetCrewSell");
                    });
                    return;
                }

                if (!selectedCrew.HasEnoughItemToEmploy())
                {
                    // After the popup's callback the cost display is redrawn from the same model,
                    // whose checks read the current holdings.
                    employmentPopupPresenter.OpenLackRequiredItemPopup(selectedCrew, () => 
                    {
                        view.UpdateCost(selectedCrew);
                    });
                    return;
                }
             

                employmentPopupPresenter.OpenConfirmBuyingPopup(selectedCrew, () =>
                {
                    // The request hires the pair stored as the model's selection, not selectedCrew
                    // directly.
                    SingletonClass<EmploymentModel>.Instance.SendJobCrewBuyRequest(
                        (CrewModel crew) =>
                        {
                            employmentPopupPresenter.OpenCompletePopup(crew);
                            // Order matters here. DeleteSelectedCrewByList matches on the current
                            // selection, and RefreshCrewButtons may then replace that selection
                            // with the new first crew through the presenter's index 0 callback.
                            view.ShowSelectedCrewInfo(null);
                            SingletonClass<EmploymentModel>.Instance.DeleteSelectedCrewByList();
                            RefreshCrewButtons();
                        },
                        (ex) => {
                            // システムエラー時 ポップしメニューに戻る
                            if(ex.ErrorLevel == ErrorLevel.Others)
                            {
                                PopupWindowManager.NetworkError(ex.Message, () =>
                                {
                                    SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                });
                            }
                        });
                });
            });

            // クルー一覧更新残り時間更新
            this.UpdateAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1)).Subscribe(_ =>
            {
                // The stream fires every frame, and ThrottleFirst passes one frame and drops the
                // rest for a second, so the label is redrawn at most once per second.
                var restTime = SingletonClass<EmploymentModel>.Instance.GetRestTimeToReload();
                view.UpdateRestTime(restTime);
            });
        }

        public override void OnForeground()
        {
            base.OnForeground();
        }

        public override void OnBackground()
        {
            base.OnBackground();
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.TownEmployment));
        }

        protected override void OnTransitionAnimeCompleted()
        {
            PopupWindowManager.Manual(ManualType.JobCenter);
        }

        #endregion

        /// <summary>
        /// クルー一覧を読みこみ
        /// </summary>
        void LoadCrewList(int townId)
        {
            // モデルの初期化
            SingletonClass<EmploymentModel>.Instance.Initialize(townId);
            // Initialize switches the model's town before the request, so TownId already holds the
            // new town even if the request then fails. This path skips the one-time setup done in
            // OnInitialize: tabs, VIP info, the tab subscription and the load-completed callback.
            view.ClearListUpdateRestTime();

            //　クルーリスト取得のリクエストを送る(成功したらロード完了)
            SingletonClass<EmploymentModel>.Instance.SendJobCrewListRequest(
                () =>
                {
                    RefreshCrewButtons();

                    // クルーリストの退避
                    EmployableCrewModel firstCrew = SingletonClass<EmploymentModel>.Instance.GetSelectedCrewModel();
                    view.ShowSelectedCrewInfo(firstCrew);
                },
                (ex) => {
                    // システムエラー時 ポップしメニューに戻る
                    if (ex.ErrorLevel == ErrorLevel.Others)
                    {
                        PopupWindowManager.NetworkError(ex.Message, () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                        });
                    }
                });
        }

        /// <summary>
        /// クルーボタン生成か消去
        /// </summary>
        void RefreshCrewButtons()
        {
            // An empty list clears the old icons and shows the no-crew text. Otherwise each tap
            // both updates the detail panel and stores the selection in the model.
            if (SingletonClass<EmploymentModel>.Instance.EmployableCrewList.Count > 0)
            {
                employmentButtonPresenter.CreateCrewButtons(
                        SingletonClass<EmploymentModel>.Instance.EmployableCrewList,
                        (int masterId, int slotId) =>
                        {
                            // Matches on slot id and master id together, as every lookup in the
                            // model does; note the model takes slot id first, while the callback
                            // receives master id first.
                            EmployableCrewModel crew = SingletonClass<EmploymentModel>.Instance.GetCrewModel(slotId, masterId);
                            view.ShowSelectedCrewInfo(crew);
                            SingletonClass<EmploymentModel>.Instance.SetSelectedCrew(slotId, masterId);
                        }
                    );
                view.ShowNoCrewText(false);
            }
            else
            {
                employmentButtonPresenter.ClearButtons();
                view.ShowNoCrewText(true);
            }
        }

        /// <summary>
        /// クルーの所有可能数を超えているかチェック
        /// </summary>
        /// <returns></returns>
        bool IsCrewCountLimitOver()
        {
            int crewCount = SingletonClass<GameModel>.Instance.CrewModelList.Count;
            int maxCrewCount = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.CrewCount;
            // Uses >=, so being exactly at the limit already blocks hiring; for example, 50 crew
            // with a limit of 50 returns true.
            return (crewCount >= maxCrewCount);
        }
    }
}
