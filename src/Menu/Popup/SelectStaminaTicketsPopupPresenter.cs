/*
 * Shows a popup where the player picks an all or half recovery ticket and spends it on Story
 * stamina. Create instantiates the prefab, fills it through Init and opens it through
 * PopupWindowManager. It then wires four button callbacks, which share the popup's ticketType
 * field and the OK button's enabled state. Picking a ticket sets ticketType and enables OK only if
 * that ticket is held. OK dispatches on ticketType, asks PlayerModel to recover, and in the
 * callback closes this window and opens a result popup comparing stamina before and after.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    public class SelectStaminaTicketsPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private SelectStaminaTicketsPopupView view = null;
        [SerializeField] private StaminaRecoverResultPopupPresenter resultPrefab = null;

        /// <summary>
        /// Which ticket the player last chose; it stays None until a recover button is clicked, and
        /// only the All and Half observers in Create change it.
        /// </summary>
        public enum UseTicketType
        {
            None,
            All,
            Half
        }

        private UseTicketType ticketType = UseTicketType.None;

        public UseTicketType TicketType
        {
            get { return ticketType; }
        }

        public static void Create(SelectStaminaTicketsPopupPresenter prefab, ItemModel halfTicket, ItemModel allTicket,
            StaminaModel stamina, bool isAutomatically)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(stamina, isAutomatically);

            // The close callback destroys the instance, so every exit path here calls window.Close
            // instead of destroying the popup directly.
            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
            });

            // Stamina is read once, when the popup opens, and is not read again at click time, so
            // the result popup's before figure is the value shown when this popup appeared.
            int before = stamina.CurrentValue;

            // OK starts disabled so nothing can be submitted before a ticket is chosen; the
            // selection observers below are the only places in this file that enable it.
            popup.view.OkButton.Enable = false;

            popup.SetObserver(() =>
            {
                // Quantities are checked again here, and a warning replaces the request when the
                // chosen ticket has none left; None shows a separate no-selection warning.
                switch (popup.TicketType)
                {
                    case UseTicketType.All:
                        if (allTicket.Quantity > 0)
                        {
                            var model = SingletonClass<GameModel>.Instance.PlayerModel;
                            // The window is closed and the result popup opened only inside the
                            // recovery callback, which receives the updated stamina model.
                            model.LoadStaminaRecovery(StaminaType.Story, allTicket, (st) =>
                            {
                                window.Close();
                                StaminaRecoverResultPopupPresenter.Create(popup.resultPrefab, before, st, StaminaType.Story);
                            });
                        }
                        else
                        {
                            PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.PvP.NoTicket));
                        }

                        break;
                    case UseTicketType.Half:
                        if (halfTicket.Quantity > 0)
                        {
                            var model = SingletonClass<GameModel>.Instance.PlayerModel;
                            model.LoadStaminaRecovery(StaminaType.Story, halfTicket, (st) =>
                            {
                                window.Close();
                                StaminaRecoverResultPopupPresenter.Create(popup.resultPrefab, before, st, StaminaType.Story);
                            });
                        }
                        else
                        {
                            PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.PvP.NoTicket));
                        }

                        break;
                    case UseTicketType.None:
                        PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Sally.NoItemSelected));
                        break;
                }
            });

            popup.SetCloseObserver(
                () =>
                {
                    window.Close();
                }
            );

            popup.AllRecoverObserver(
                () =>
                {
                    popup.ticketType = UseTicketType.All;
                    popup.view.OkButton.Enable = allTicket.Quantity > 0;
                }
            );

            popup.HalfRecoverObserver(
                () =>
                {
                    popup.ticketType = UseTicketType.Half;
                    popup.view.OkButton.Enable = halfTicket.Quantity > 0;
                }
            );
        }

        /// <summary>
        /// Reads both ticket models from ItemManager separately from the ones Create receives, then
        /// fills icons, names and counts; the all-ticket label is a localized format string whose
        /// placeholder receives the highlight color code.
        /// </summary>
        public void Init(StaminaModel stamina, bool isAutomatically)
        {
            var halfTicket = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 1); //1是半回复药Id。
            var allTicket = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.Usable, 2); //2是全回复药Id。

            view.HalfRecoverButton.Init(halfTicket, true);
            view.AllRecoverButton.Init(allTicket, true);

            view.HalfTicketName.text = TextManager.Get(Common.HalfRecoverOil);
            var value = MenuConfig.HighColorCode;
            view.AllTicketName.text = string.Format(TextManager.Get(Common.AllRecoverOil),value);
            
            view.HalfRecoverButton.SetQuantity(halfTicket.Quantity);
            view.AllRecoverButton.SetQuantity(allTicket.Quantity);
            
            // Shows how many tickets remain after using one, clamped so an empty stock shows 0
            // instead of -1; for example, 3 held shows 2.
            view.AfterHalfTicketCount.text =
                string.Format("{0}", halfTicket.Quantity > 0 ? halfTicket.Quantity - 1 : 0);

            view.AfterAllTicketCount.text =
                string.Format("{0}", allTicket.Quantity > 0 ? allTicket.Quantity - 1 : 0);

            view.SetView(isAutomatically);

            // Clears the highlight on both icons so neither looks selected while ticketType is
            // still None.
            ResetFocus();
        }

        public void SetObserver(Action onClick)
        {
            view.OkButton.Button().OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        public void SetCloseObserver(Action onClick)
        {
            view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        /// <summary>
        /// Focus is reset on both icons before the clicked one is highlighted, so at most one looks
        /// selected; the callback then updates ticketType and the OK state.
        /// </summary>
        public void AllRecoverObserver(Action onClick)
        {
            view.AllRecoverButton.Button.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    ResetFocus();
                    view.AllRecoverButton.SetFocus(true);
                    onClick();
                });
        }

        public void HalfRecoverObserver(Action onClick)
        {
            view.HalfRecoverButton.Button.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    ResetFocus();
                    view.HalfRecoverButton.SetFocus(true);
                    onClick();
                });
        }

        private void ResetFocus()
        {
            view.AllRecoverButton.SetFocus(false);
            view.HalfRecoverButton.SetFocus(false);
        }
    }
}
