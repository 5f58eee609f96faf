/*
 * Fills the enhance result popup. It sets the title and reparents the given object under the
 * view's anchor. The close button calls onOK, and an animation is chosen by EnhanceModel's current
 * enhance type.
 */
using UniRx;
using System;
using DG.Tweening;
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Enhance.Popup
{
    public class EnhanceResultPopupPresenter : PopupPresenterBase
    {
        [SerializeField] private EnhanceResultPopupView view;


        public void Init(string title,GameObject obj,Action onOK)
        {
            view.Title.text = title;

            obj.transform.SetParent(view.Parent, false);
            obj.transform.localPosition = Vector3.zero;

            view.CloseButton.OnClickAsObservableWithTime().Subscribe(x => { onOK(); });


            view.IconCanvas.worldCamera = PopupWindowManager.PopupCamera;
            // Places the icon canvas on the popup camera, two sorting orders above this popup's
            // canvas, so the result object draws on top.
            view.IconCanvas.sortingOrder = this.Canvas.sortingOrder + 2;

            // Enhance types other than these two play no animation.
            switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipEvolution: view.Anime.Play("Evolution"); break;
                case EnhanceType.ShipOverLimit: view.Anime.Play("Overlimit"); break;
            }

        }

    }
}
