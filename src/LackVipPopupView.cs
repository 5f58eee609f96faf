/*
 * Holds the Inspector-assigned labels and buttons of the VIP-shortage popup and exposes them
 * through read-only properties. It has no logic of its own; LackVipPopupPresenter fills the texts
 * and subscribes the buttons. Every reference is null until assigned on the prefab, so the
 * presenter needs all five fields wired.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
    public class LackVipPopupView : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        public Text TitleText
        {
            get
            {
                return titleText;
            }

        }

        [SerializeField] private Text contentText;
        public Text ContentText
        {
            get
            {
                return contentText;
            }

        }

        /// <summary>
        /// Receives the formatted required-rank text from the presenter.
        /// </summary>
        [SerializeField] private Text needVipLvText;      
        public Text NeedVipLvText
        {
            get
            {
                return needVipLvText;
            }
        }

        [SerializeField] private Button closeButton;
        public Button CloseButton
        {
            get
            {
                return closeButton;
            }

        }

        /// <summary>
        /// The presenter wires this button to the scene change to the shop.
        /// </summary>
        [SerializeField] private Button shopButton;
        public Button ShopButton
        {
            get
            {
                return shopButton;
            }
        }
    }
}
