/*
 * Opens the three popups the fleet scene uses: the early-return confirmation, the give-up popup
 * for a fleet already out, and the VIP-level notice for consecutive expeditions. Popups opened
 * through PopupWindowManager are instantiated from the serialized prefabs and destroyed when their
 * window closes.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using VELBEVEX.Network;
using Marine.Menu.Home.Port.Expedition.Reward;


namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionFleetPopupPresenter : MonoBehaviour
    {
        #region inspector
        [SerializeField]
        private UseChargeItemPopupPresenter originUseChargePopup;

        [SerializeField]
        private LackVipPopupPresenter originLackvipLvPopup;

        [SerializeField]
        private ExpeditionGiveupPopupPresenter giveupPopup;
        #endregion

        #region public
        public void OpenUseChargeItemPopup(ExpeditionSeaModel expeditionSeaModel, int fleetId, bool isConsecutive, System.Action OnCompleteEvent)
        {
            var ticket = expeditionSeaModel.ShortcutTicket;
            var ticketItem = ItemManager.Instance.GetItemModel(ticket.Type, ticket.Id);
            // Tickets cover the return only if the owned amount reaches the per-run ticket
            // quantity times the remaining runs; e.g. 2 per run with 3 runs left needs 6. A
            // missing ticket item counts as not enough.
            var isEnoughTicket = ticketItem == null ? false : ticketItem.Quantity >= (ticket.Quantity * expeditionSeaModel.RemainCount);

            var popup = Instantiate(originUseChargePopup);

            var window = PopupWindowManager.Open(popup, () => { Destroy(popup.gameObject); });

            ItemModel usedItem = null;
            int usedItemQuantity = 0;
            if(isEnoughTicket)
            {
                // チケットを使用する場合
                usedItem = ticketItem;
                usedItemQuantity = ticket.Quantity * expeditionSeaModel.RemainCount;
            }
            else
            {
                // 大判を使用する場合
                usedItem = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
                // Otherwise the cost is in ingots at the area's per-run rate, e.g. 50 per run
                // times 3 remaining is 150.
                usedItemQuantity = expeditionSeaModel.ShortcutIngot * expeditionSeaModel.RemainCount;
            }

            // The chosen payment is also sent to the server as the shortcut state, so the shown
            // cost and the request agree.
            ExpeditionShortcutState shortcutState = isEnoughTicket ? ExpeditionShortcutState.UseTicket : ExpeditionShortcutState.UseIngot;

            popup.Setup("即時帰還", "即時帰還させますか？", usedItem, usedItemQuantity, () =>
            {
                // Confirming sends the start request with that state; the caller's callback runs
                // before the window closes, and an error of level Others shows a network error
                // that leaves the menu.
                ExpeditionModel.Instance.SendPatrolStartRequest(expeditionSeaModel.ExpeditionId, fleetId, isConsecutive, shortcutState, () =>
                {
                    OnCompleteEvent();
                    window.Close();
                },
                  (ex) =>
                  {
                      if(ex.ErrorLevel == ErrorLevel.Others)
                          PopupWindowManager.NetworkError(ex.Message, () =>
                          {
                              SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                          });
                  });
            },
            () => 
            {
                window.Close();
            });
        }

        public void OpenGiveupPopup(ExpeditionSeaModel seaModel, ExpeditionCountryModel countrymodel, System.Action<ExpeditionResultModel[]> OnCompletedEvent)
        {
            // Areas that have already ended get no popup at all, and an area with partial
            // completions only shows an error message.
            if(ExpeditionGiveupPopupPresenter.IsEnd(seaModel))
                return;

            // 部分成功済み
            if(seaModel.CompletedCount > 0)
            {
                PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Error.ErrorTitle), TextManager.Get(VELBEVEX.Text.Town.ExpeditionPartCompleted), null, false);
                return;
            }

            // The give-up popup is instantiated directly instead of through PopupWindowManager,
            // and Setup receives the caller's completion callback.
            var window = Instantiate(giveupPopup);
            window.Setup(seaModel, countrymodel, OnCompletedEvent);
        }

        public void OpenLackVipLv(int requiredVipLv)
        {
            var popup = Instantiate(originLackvipLvPopup);

            var window = PopupWindowManager.Open(popup, () => { Destroy(popup.gameObject); });

            popup.Initialize(
                TextManager.Get(VELBEVEX.Text.Town.ConsecutiveExpedition),
                TextManager.Get(VELBEVEX.Text.Town.AboutConsecutiveExpedition),
                requiredVipLv,
                () => window.Close());
        }
        #endregion
    }
}
