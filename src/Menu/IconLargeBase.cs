/*
 * Base for large icons; it reaches the subclass's view through BaseView and keeps a single
 * long-press subscription on its detail button.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace Marine.Menu
{
    public abstract class IconLargeBase : MonoBehaviour
    {
        protected abstract IconLargeBaseView BaseView { get; }

        protected IDisposable detailDispose = null;

        public void SetDetailButtonEvent(Action onLongPress)
        {
            // Disposing the old subscription first keeps at most one long-press handler live, so
            // repeated Init calls do not open the popup twice.
            if(detailDispose != null)
            {
                detailDispose.Dispose();
                detailDispose = null;
            }

            detailDispose = BaseView.DetailButton.OnLongPressAsObservable() 
                .Subscribe((_) =>
                {
                    onLongPress();
                });
        }

        public void SetDetailButtonDisable(bool isDisable)
        {

            // Only the Button component is switched off; the button stays visible.
            BaseView.DetailButton.enabled = !isDisable;
        }
    }
}
