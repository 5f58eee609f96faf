/*
 * Shows the outcome of a stamina recovery: a title for the stamina type, the stamina item's icon
 * under both the before and after anchors, and the two values formatted by the view. Create builds
 * and opens the popup; its only button closes the window, whose callback destroys it.
 */
using VELBEVEX.Text;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Popup
{
    public class StaminaRecoverResultPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private StaminaRecoverResultPopupView view = null;
        [SerializeField] private ItemIcon itemPrefab = null;

        public StaminaRecoverResultPopupPresenter()
        {
        }

        public static void Create(StaminaRecoverResultPopupPresenter prefab, int before, StaminaModel stamina,StaminaType staminaType)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(before,stamina, staminaType);

            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
            });

            popup.SetCloseObserver(
                () =>
                {
                    window.Close();
                }
            );
        }

        /// <summary>
        /// before is the value captured when the requesting popup opened, while the after value and
        /// the maximum come from the updated stamina model passed by the recovery callback; any
        /// type other than Story gets the Pvp title and item.
        /// </summary>
        public void Init(int before,StaminaModel stamina, StaminaType staminaType)
        {
            view.Title.text = staminaType == StaminaType.Story ? TextManager.Get(VELBEVEX.Text.Sally.RecoverStamina) : TextManager.Get(VELBEVEX.Text.PvP.RecoverPvPStamina);
            var item = staminaType == StaminaType.Story ? SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.StaminaStory) : SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.StaminaPvP);

            var beforeItemIcon = UnityEngine.Object.Instantiate(itemPrefab, view.BeforeTicketBase, false);
            beforeItemIcon.Init(item,false);

            var afterItemIcon = UnityEngine.Object.Instantiate(itemPrefab, view.AfterTicketBase, false);
            afterItemIcon.Init(item, false);

            view.SetStamina(before,stamina.CurrentValue,stamina.MaxValue,staminaType);
        }

        public void SetCloseObserver(System.Action onClick)
        {
            view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    onClick();
                });
        }
    }
}
