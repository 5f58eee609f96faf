/*
 * Drives the menu header: it binds the header buttons once the game has initialized, refreshes
 * player and fuel data on request, and switches the header's show, open and close animations.
 * Button handlers open the stamina, shop and scene-change flows. The shop flows refresh the view's
 * player data when their callback runs. State changes are filtered, so a repeated call with the
 * current HeaderState does nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VELBEVEX;
using VELBEVEX.Text;
using Marine.Menu.Home;
using Marine.Menu.PvP;
using Marine.Menu.Popup;
using UniRx;

namespace Marine.Menu
{

    public class MenuHeaderPresenter : MonoBehaviour
    {

        [SerializeField] private MenuHeaderView view;
        [SerializeField] private Animator animator;
        [SerializeField] private SelectStaminaTicketsPopupPresenter selectStaminaTicketsPopup;
        [SerializeField] private StaminaRecoverPopupPresenter staminaRecoverPopup;

        private HeaderState headerState;

        void Start()
        {
            // Button bindings wait for GameManager's initialized event, so clicks made before
            // initialization have no handler.
            GameManager.Instance.InitializedEvent += OnInitialize;
        }

        private void OnInitialize()
        {
            this.view.FuelButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                StaminaModel staminaModel = GameModel.Instance.PlayerModel.GetStaminaModel(StaminaType.Story);
                // A full tank only shows an information popup; no ticket or recovery popup opens.
                if (staminaModel.IsMaxRecovery)
                {
                    //スタミナが最大まで回復していたら
                    PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Sally.SupplyOil), TextManager.Get(VELBEVEX.Text.Sally.OverOil));
                    return;
                }

                ItemModel halfItemModel = ItemManager.Instance.GetItemModel(ImportantItem.UsableStoryStaminaTicketHalf);
                ItemModel allItemModel = ItemManager.Instance.GetItemModel(ImportantItem.UsableStoryStaminaTicketAll);
                ItemModel ingotModel = ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal);
                // A ticket counts if its model exists and its quantity is above zero. For example,
                // zero half tickets and one full ticket still open the ticket selection popup;
                // with neither, the ingot-based recovery popup opens.
                bool isHaveStoryStaminaTicket = (halfItemModel != null && halfItemModel.Quantity > 0)
                                             || (allItemModel != null && allItemModel.Quantity > 0);

                if (isHaveStoryStaminaTicket)
                {
                    SelectStaminaTicketsPopupPresenter.Create(this.selectStaminaTicketsPopup, halfItemModel, allItemModel, staminaModel, false);   
                } 
                else
                {
                    StaminaRecoverPopupPresenter.Create(this.staminaRecoverPopup, ingotModel, StaminaType.Story);   
                }
            });

            this.view.MoneyButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                // The first callback re-reads PlayerModel so the header's currency reflects
                // purchases made in the shop.
                ShopPopupManager.ShowItemListPopup(GameModel.Instance.MasterModel.BaseShopId, () =>
                {
                    var playerModel = GameModel.Instance.PlayerModel;
                    view.SetPlayerData(playerModel);
                }, null);

            });

            this.view.IngotButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                ShopPopupManager.ShowIngotShopPopup(() =>
                {
                    var playerModel = GameModel.Instance.PlayerModel;
                    view.SetPlayerData(playerModel);
                }, null);

            });

            this.view.UserProfileButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                MenuManager MenuMgr = SingletonMonoBehaviour<MenuManager>.Instance;
                MenuMgr.ChangeScene("UserProfile", null, null, false, TransitionType.Loading);
            });

            this.view.VipButton.OnClickAsObservableWithTime().Subscribe(_ =>
            {
                MenuManager MenuMgr = SingletonMonoBehaviour<MenuManager>.Instance;
                MenuMgr.ChangeScene("Vip", null, null, false, TransitionType.Loading);
            });

        }

        public void UpdateData()
        {
            var playerModel = GameModel.Instance.PlayerModel;
            StaminaModel staminaModel = playerModel.GetStaminaModel(StaminaType.Story);

            this.view.SetPlayerData(playerModel);
            this.view.SetFuel(staminaModel);
            // UpdateData blanks the title, and callers set it again through ChangeTitle.
            this.view.TitleName.text = string.Empty;
        }

        public void Setting(HeaderState state, bool hasTopButton)
        {
            // headerState starts at the enum's default value, so a first call with that state is
            // ignored, as is any call repeating the current state; in those cases the animator is
            // left untouched.
            if (this.headerState != state)
            {
                this.headerState = state;

                switch (this.headerState)
                {
                    // Open and Close both keep IsShow true and differ only in the state played on
                    // animator layer 1 and in raycast blocking. Only Close lets raycasts pass
                    // through the background board, while Hide clears IsShow and blocks raycasts.
                    case HeaderState.Open:
                        view.BgBoardCanvasRaycasts = true;
                        this.animator.SetBool("IsShow", true);
                        this.animator.Play("Open", 1);
                        break;
                    case HeaderState.Close:
                        view.BgBoardCanvasRaycasts = false;
                        this.animator.SetBool("IsShow", true);
                        this.animator.Play("Close", 1);
                        break;
                    case HeaderState.Hide:
                        view.BgBoardCanvasRaycasts = true;
                        this.animator.SetBool("IsShow", false);
                        break;
                }
            }

        }

        /// <summary>
        /// bChat defaults to false, so a title change without it hides the chat icon.
        /// </summary>
        public void ChangeTitle(string title, bool bChat = false)
        {
            this.view.ChangeTitle(title);
            this.view.SetChatIcon(bChat);
        }

        public void SetChatBadge(bool bBadge)
        {
            view.SetChatBadge(bBadge);
        }

    }
}
