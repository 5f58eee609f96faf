/*
 * Wires the expedition screen's footer buttons to their actions and forwards state changes to the
 * footer view. InitializeButtons subscribes each button once. Each button reads the selected group
 * or area from the ExpeditionModel singleton at click time, so the handlers follow later tab and
 * area changes. The fleet button either runs the caller's navigation callback or shows a warning.
 * The give-up, shortcut and report paths call the caller's completion callback on success, and the
 * owning screen uses that callback to redraw the selected area. Give-up and report results open in
 * the report presenter held in result, which SetResult can replace.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using VELBEVEX;
using VELBEVEX.Network;
using VELBEVEX.Text;

namespace Marine.Menu.Home.Port.Expedition
{
    /// <summary>
    /// 出撃画面のフッター部分の表示処理を制御する
    /// </summary>
    public class ExpeditionFooterPresenter : MonoBehaviour
    {
        [SerializeField]
        private ExpeditionFooterView view;

        [SerializeField]
        private ExpeditionGiveupPopupPresenter giveupPopupPrefab;

        [SerializeField]
        private UseChargeItemPopupPresenter useChargeItemPopupPrefab;

        [SerializeField]
        private CommonReportPresenter result;

        /// <summary>
        /// ボタン初期化処理
        /// </summary>
        public void InitializeButtons(Action OnClickFleetButton, Action OnCompleteEvent)
        {
            // 艦隊選択ボタン設定
            view.SelectFleetButton.OnClickAsObservable().Subscribe(_ => {
                // Enable is written by the view's SetFooterState from the group's fleet limit. The
                // click is still handled while Enable is false, but then it shows a warning popup
                // instead of calling OnClickFleetButton.
                if (view.SelectFleetButton.Enable) {
                    OnClickFleetButton();
                } else {
                    PopupWindowManager.Open(
                        TextManager.Get(Error.WarningTitle),
                        "海域の派遣上限のため派遣できません",
                        null,
                        false
                    );
                }
            });

            // 帰還ボタン
            view.GiveupButton.OnClickAsObservableWithTime(1).Subscribe(_ => {
                var groupModel = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel();

                // The give-up popup is only created when IsEnd says the selected area has not
                // ended; otherwise the click does nothing.
                if (!ExpeditionGiveupPopupPresenter.IsEnd(groupModel.GetSelectedAreaModel(), null)) {
                    var popup = Instantiate(giveupPopupPrefab);
                    // selected is captured here so the report callback opens results for this
                    // area, even though the callback runs later.
                    var selected = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel().GetSelectedAreaModel();
                    popup.Setup(groupModel.GetSelectedAreaModel(), groupModel, (resultList) => 
                    {
                        // With an empty result array no report is opened, but OnCompleteEvent
                        // still runs so the screen redraws the area.
                        if(resultList.Length > 0) result.Open(selected,resultList);
                        OnCompleteEvent();
                    });
                    
                }
            });
            // ショートカットボタン
            view.ShortcutButton.OnClickAsObservableWithTime(1).Subscribe(_ => 
            {
                // The area is read at click time, so the shortcut applies to whichever area is
                // selected now.
                var model = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel().GetSelectedAreaModel();

                OpenUseChargeItemPopup(model,OnCompleteEvent);
            });

            // 報告ボタン
            view.ReportButton.OnClickAsObservableWithTime(1).Subscribe(_ => 
            {
                // リザルト取得
                var selected = SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel().GetSelectedAreaModel();

                // isHalt is sent as 0. The model updates the area, the fleet and the completion
                // timer before this success callback runs, so OnCompleteEvent sees the new state.
                SingletonClass<ExpeditionModel>.Instance.SendPatrolCompletedRequest(selected, 0, (resultList) => 
                {
                    if(resultList.Length > 0) result.Open(selected,resultList);
                    OnCompleteEvent();
                },
                
                (NetworkException ex) => {
                    // Only ErrorLevel.Others errors show a popup here, and dismissing it leaves
                    // the menu through BackMenu.
                    if (ex.ErrorLevel == ErrorLevel.Others) {
                        PopupWindowManager.NetworkError(
                            ex.Message,
                            () => {
                                MenuManager.Instance.BackMenu();
                            }
                        );
                    }
                });
            });
        }

        /// <summary>
        /// Lets the owning scene supply its report presenter, replacing the serialized one used by
        /// give-up and report completions.
        /// </summary>
        public void SetResult(CommonReportPresenter result)
        {
            this.result = result;
        }

        /// <summary>
        /// フッターの表示を変更する
        /// </summary>
        /// <param name="expeditionState">遠征状態</param>
        public void ChangefooterState(ExpeditionState expeditionState)
        {
            view.SetFooterState(expeditionState);
        }

        /// <summary>
        /// ショートカットポップアップを表示する
        /// </summary>
        /// <param name="expeditionSeaModel">海域モデル</param>
        private void OpenUseChargeItemPopup(ExpeditionSeaModel expeditionSeaModel ,Action OnCompleteEvent)
        {
            // Paying by ticket needs ticket.Quantity for each remaining run. For example, a ticket
            // quantity of 2 with RemainCount 3 needs at least 6 held. A missing item entry counts
            // as not enough.
            var ticket = expeditionSeaModel.ShortcutTicket;
            var item = SingletonClass<ItemManager>.Instance.GetItemModel(ticket.Type, ticket.Id);
            var canUseTicket = (item != null) && (item.Quantity >= ticket.Quantity * expeditionSeaModel.RemainCount);

            var popup = Instantiate(useChargeItemPopupPrefab);
            // Closing the window destroys the popup instance; the confirm, cancel and error paths
            // below dismiss it with window.Close().
            var window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
            ItemModel targetItem = null;
            int cost = 0;

            // Without enough tickets the cost falls back to ingots: ShortcutIngot times
            // RemainCount, for example 50 × 3 = 150, shown against the total-ingot item.
            if (canUseTicket) {
                targetItem = item;
                cost = ticket.Quantity * expeditionSeaModel.RemainCount;
            } else {
                targetItem = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
                cost = expeditionSeaModel.ShortcutIngot * expeditionSeaModel.RemainCount;
            }
            // The payment choice is fixed when the popup opens, so the request sent on confirm
            // pays the same way the popup displayed.
            var shortcutState = canUseTicket ? ExpeditionShortcutState.Expedition : ExpeditionShortcutState.Ingot;
            popup.Setup(
                
                TextManager.Get(VELBEVEX.Text.Town.ExpeditionShortcutReturnButton),
                string.Format(
                    TextManager.Get(VELBEVEX.Text.Town.ExpeditionShortcutConfirmationMessage),
                    targetItem.Name
                ),
                targetItem,
                cost,
                () => {
                    // The state is checked when confirm is pressed, not when the popup opened. If
                    // the area is already Finished, no request is sent, and dismissing the warning
                    // also closes the shortcut window.
                    if (expeditionSeaModel.ExpeditionState == ExpeditionState.Finished) {
                        PopupWindowManager.Open(
                            TextManager.Get(VELBEVEX.Text.Error.WarningTitle),
                            "すでに遠征が完了しています",
                            () => {
                                window.Close();
                            },
                            false
                        );
                        return;
                    }

                    // fleetId is sent as 0 and the consecutive flag comes from the area.
                    SingletonClass<ExpeditionModel>.Instance.SendPatrolStartRequest(
                        expeditionSeaModel.ExpeditionId,
                        0,
                        expeditionSeaModel.IsConsecutive,
                        shortcutState,
                        () => {
                            // The screen is refreshed before the window closes, so the footer
                            // already shows the new state.
                            OnCompleteEvent();
                            window.Close();
                        }, 
                        (NetworkException ex) => {
                            // Only ErrorLevel.Others errors show a popup, and dismissing it closes
                            // the shortcut window.
                            if (ex.ErrorLevel == ErrorLevel.Others) {
                                PopupWindowManager.NetworkError(
                                    ex.Message,
                                    () => {
                                        window.Close();
                                    }
                                );
                            }
                        }
                    );

                    
                },
                () => {
                    // Cancel only closes the window, which destroys the popup; nothing is sent.
                    window.Close();
                }
            );
        }

    }
}
