/*
 * Shows the figures of an icon purchase popup: the player's ingot count, the icon's cost and its
 * image. It also exposes the yes and no buttons to the presenter.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class BuyProfilePopupView : MonoBehaviour
    {
        [SerializeField]
        private Text playerIngot;

        [SerializeField]
        private Text ingotCost;

        [SerializeField]
        private Image profileIcon;

        [SerializeField]
        private CommonButton yesButton;

        [SerializeField]
        private Button noButton;

        public CommonButton YesButton
        {
            get { return yesButton; }
        }

        public Button NoButton
        {
            get { return noButton; }
        }

        public void SetIngot(int player,int cost)
        {
            playerIngot.text = player.ToString();
            ingotCost.text = cost.ToString();

            // The cost turns LowColor when the player cannot afford it, e.g. 50 held against a
            // cost of 80; equal amounts keep DefaultColor.
            if(player < cost)
            {
                ingotCost.color = MenuConfig.LowColor;
            } else
            {
                ingotCost.color = MenuConfig.DefaultColor;
            }
        }

        public void SetIcon(Sprite icon)
        {
            profileIcon.sprite = icon;
        }
    }
}
