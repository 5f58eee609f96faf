/*
 * Fills the crew limit warning with the owned and limit counts and forwards OK and Cancel clicks
 * to the caller; what OK leads to is decided by the caller's action.
 */
using UniRx;
using System;
using UnityEngine;

namespace Marine.Menu.Home.Port.Employment.Popup
{
    public class CrewCountLimitOverPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        CrewCountLimitOverPopupView view = null;

        public void Setup(int ownedCrewCount, int crewLimitCount, Action OnOkPushed, Action OnCancelPushed)
        {
            view.ShowInfo(ownedCrewCount, crewLimitCount);

            view.OkButton.OnClickAsObservableWithTime(1f).Subscribe(_ =>
            {
                OnOkPushed();
            });

            view.CancelButton.OnClickAsObservableWithTime(1f).Subscribe(_ =>
            {
                OnCancelPushed();
            });
        }
    }
}
