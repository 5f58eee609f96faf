/*
 * Holds the header's UI references and writes player, currency, VIP, restoration and fuel values
 * into them. The buttons are exposed for MenuHeaderPresenter to subscribe to. The fuel display
 * keeps one live subscription to a stamina model's remaining time and redraws the count and timer
 * on each change.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using VELBEVEX;
using Marine.Menu.Home;

namespace Marine.Menu
{
    using ProfileIconUtility = Marine.IconUtility;

    public class MenuHeaderView : MonoBehaviour
    {

        [SerializeField] private Image userIcon = null;
        [SerializeField] private Text userLv;
        [SerializeField] private Text userName;
        [SerializeField] private Text totalRestorationLv;
        [SerializeField] private Image rankIcon = null;
        [SerializeField] private Text titleName = null;
        [SerializeField] private Text vipRank;
        [SerializeField] private Text fuelCount = null;
        [SerializeField] private Text fuelTime = null;
        [SerializeField] private Text moneyCount = null;
        [SerializeField] private Text productCount = null;
        [SerializeField] private Button fuelButton = null;
        [SerializeField] private Button moenyButton = null;
        [SerializeField] private Button ingotButton = null;
        [SerializeField] private Button userProfileButton = null;
        [SerializeField] private Button vipButton = null;

        [SerializeField] private GameObject chatIcon;
        [SerializeField] private Image chatBadge;

        [SerializeField] private CanvasGroup bgBoardCanvasGroup = null;

        private IDisposable staminaDisposable = null;

        public Text TitleName { get { return titleName; } }

        public Button FuelButton { get { return fuelButton; } }

        public Button MoneyButton { get { return moenyButton; } }

        public Button IngotButton { get { return ingotButton; } }

        public Button UserProfileButton { get { return userProfileButton; } }

        public Button VipButton { get { return vipButton; } }

        /// <summary>
        /// Write-only; toggles whether the background board's CanvasGroup blocks raycasts.
        /// </summary>
        public bool BgBoardCanvasRaycasts { set { bgBoardCanvasGroup.blocksRaycasts = value; } }

        public void ChangeTitle(string title)
        {
            titleName.text = title;
        }

        public void SetPlayerData(PlayerModel model)
        {
            userName.text = model.Name;

            /// <summary>
            /// ユーザーレベル
            /// </summary>
            userLv.text = model.Level.ToString();

            moneyCount.text = model.Currency.ToString();
            productCount.text = model.Ingot.ToString();

            vipRank.text = model.VipRank.ToString();
            totalRestorationLv.text = HomeModel.Instance.TotalRestorationLevel.ToString();
            rankIcon.sprite = model.GradeIcon;

            // The icon loads through a callback, so the fade-in and sprite assignment happen when
            // LoadProfileIcon invokes it, not when SetPlayerData returns.
            model.LoadProfileIcon(userIcon.gameObject, (Sprite sp) =>
            {
                ProfileIconUtility.FadeInIcon(userIcon);

                //雛形用
                userIcon.sprite = sp;
            });
        }

        public void SetFuel(StaminaModel model)
        {
            SetFuelCount(model);

            // Disposes the previous subscription so only the latest stamina model drives the
            // display and repeated calls do not stack handlers.
            if (this.staminaDisposable != null)
            {
                this.staminaDisposable.Dispose();
            }

            // AddTo ties the subscription to fuelTime's GameObject, so it is disposed when that
            // object is destroyed. Each emission redraws both the count and the timer from the
            // model.
            this.staminaDisposable = model.RemainingTime
                                          .Subscribe(remainingTime => SetFuelCount(model))
                                          .AddTo(fuelTime);
        }

        public void SetFuelCount(StaminaModel model)
        {
            var count = model.CurrentValue;
            var max = model.MaxValue;
            // D3 pads both numbers to three digits, so 45 of 120 shows 045/120. Values at or above
            // the maximum turn the text green.
            fuelCount.text = string.Format("{0:D3}/{1:D3}", count, max);
            if (model.CurrentValue >= model.MaxValue)
            {
                this.fuelCount.color = Color.green;
            }
            else
            {
                this.fuelCount.color = Color.white;
            }

            var time = model.RemainingTime.Value;
            // The remaining time is divided by 60, with the remainder padded to two digits, so 125
            // shows 2:05.
            fuelTime.text = string.Format("{0}:{1:00}", time / 60, time % 60);
        }

        public void SetChatIcon(bool bChat)
        {
            chatIcon.SetActive(bChat);
        }

        public void SetChatBadge(bool bBadge)
        {
            chatBadge.gameObject.SetActive(bBadge);
        }

    }
}
