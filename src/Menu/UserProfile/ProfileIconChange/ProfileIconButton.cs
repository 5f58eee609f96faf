/*
 * One cell of the icon list: it stores the icon id, lets its view draw the icon and routes taps to
 * a select or a buy callback.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class ProfileIconButton : MonoBehaviour
    {
        [SerializeField]
        private ProfileIconButtonView view;

        public int Id { get; private set; }

        public void Initialize(UserIconModel.IconData data, Action onSelect,Action onBuyPopup)
        {
            Id = data.Id;

            view.SetData(data);

            view.Button.OnClickAsObservableWithTime(1).Subscribe(_=>
            {
                // Ownership is read at tap time, so an icon bought during the session selects
                // instead of opening the buy popup.
                if (data.IsPossession.Value)
                {
                    onSelect();
                } else
                {
                    onBuyPopup();
                }
            });
        }

        public void SetSetting(bool isSetting)
        {
            view.SetSetting(isSetting);
        }

        public void SetSelection(bool bSelect)
        {
            view.SetSelection(bSelect);
        }
    }
}
