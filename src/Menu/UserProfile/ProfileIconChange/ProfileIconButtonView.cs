/*
 * Draws one profile icon cell: the icon image, the owned or unowned base sprite, the price area,
 * the new badge, the currently set marker and the selection frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class ProfileIconButtonView : MonoBehaviour
    {
        [SerializeField]
        private Image profileIcon;

        [SerializeField]
        private Image iconBase;

        [SerializeField]
        private GameObject costArea;

        [SerializeField]
        private Text ingotCost;

        [SerializeField]
        private Image newImage;

        [SerializeField]
        private Image settingNowImage;

        [SerializeField]
        private GameObject selectFrame;

        [SerializeField]
        private Button button;

        [SerializeField]
        private Sprite[] iconBaseSprites;

        [SerializeField]
        private Color disableColor;

        public Button Button
        {
            get { return button; }
        }

        public void SetData(UserIconModel.IconData data)
        {
            // Subscribing to IsPossession keeps the base, price area and tint up to date when
            // ownership changes later, e.g. after a purchase.
            data.IsPossession.Subscribe(x => SetProssesion(x));
            data.LoadIcon(gameObject,sp => {
                profileIcon.sprite = sp;
            });
            SetProssesion(data.IsPossession.Value);
            newImage.gameObject.SetActive(data.IsNew);
            ingotCost.text = data.NeedIngot.ToString();
            // A fresh cell shows neither the currently set marker nor the selection frame until
            // the presenter sets them.
            SetSetting(false);
            SetSelection(false);
        }

        public void SetSetting(bool isSetting)
        {
            settingNowImage.gameObject.SetActive(isSetting);
        }

        public void SetSelection(bool bSelect)
        {
            selectFrame.SetActive(bSelect);
        }

        void SetProssesion(bool isProsession)
        {
            // bool.GetHashCode returns 1 for true and 0 for false, so iconBaseSprites[0] is the
            // unowned base and [1] the owned base. Unowned icons also show the price area and take
            // disableColor.
            iconBase.sprite = iconBaseSprites[isProsession.GetHashCode()];
            costArea.gameObject.SetActive(!isProsession);
            profileIcon.color = isProsession ? Color.white : disableColor;
        }
    }
}
