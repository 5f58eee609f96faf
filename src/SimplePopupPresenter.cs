/*
 * Presenter for a one-button message popup: it fills the title and body labels of its view and
 * runs the given callback when OK is clicked. The font overload applies the font to the view and
 * then delegates to the basic Init. The single-argument Init only wires OK and leaves the texts
 * and back-button flag as they are.
 */
using System;
using UnityEngine;
using UniRx;
using UnityEngine.UI;
using Marine.Menu;

namespace Marine
{
    public class SimplePopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private SimplePopupView view;

        public void Init(string title, string message, Action okEvent, bool isError = false)
        {
            view.TitleLabel.text = title;
            view.MainLabel.text = message;

            // An error popup blocks the back button, so it can only be dismissed through OK.
            SetBackButtonDisable(isError);

            // Each Init call adds another subscription, so a second call makes one click run
            // okEvent twice.
            view.OkButton.OnClickAsObservable()
                .Subscribe(x =>
                {
                    okEvent();
                });
        }

        public void Init(Font font, string title, string message, Action okEvent, bool isError = false)
        {
            view.SetFont(font);
            Init(title, message, okEvent, isError);
        }

        public void Init(Action okEvent)
        {
            view.OkButton.OnClickAsObservable()
                .Subscribe(x =>
                {
                    okEvent();
                });
        }
    }
}
