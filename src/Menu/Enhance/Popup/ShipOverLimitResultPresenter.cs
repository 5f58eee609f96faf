/*
 * Wires the over-limit result popup's close button so that closing it calls onOK.
 */
using UnityEngine;
using System;
using UniRx;

namespace Marine.Menu.Enhance.Popup
{
    public class ShipOverLimitResultPresenter : PopupPresenterBase
    {
        [SerializeField] private ShipOverLimitResultView view;

        public void Init(Action onOK, Action onCancel = null)
        {
            view.CloseButton.OnClickAsObservableWithTime().Subscribe(x => { onOK(); });
        }
    }
}
