/*
 * Wraps one popup on screen: it gives the window a sorting layer from its stack index, plays the
 * open and close animations and hosts one presenter. ClosedEvent is the close request, which
 * PopupWindowManager sets to its OnClose. CompletedEvent runs after the close animation, once
 * Disable has released the window. Each event is cleared before it is invoked, so it fires at most
 * once per Initialize. The hosted presenter's canvas alpha follows the window's CanvasGroup every
 * frame.
 */
using VELBEVEX;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine
{
    public class PopupWindow : PreloadPrefab<PopupWindow>
    {
        public Action ClosedEvent;
        public Action CompletedEvent;
        [SerializeField] private Canvas canvas;
        [SerializeField] private CanvasGroup canvasGroup;
        bool isInitialized = false;

        private GameObject includedObject;
        private IDisposable alphaCopySubscription;

        private void Awake()
        {
            DontDestroyOnLoad(this);
        }

        public void Initialize(int index, Camera popupCamera, Action closedEvent, Action completedEvent, Action animeEndEvent = null)
        {
            if (!isInitialized)
            {
                isInitialized = true;
            }

            // Windows are spaced 10 apart, e.g. index 2 gets 20. The presenter gets 21 and the
            // manager's back canvas 15, which puts the back canvas between this window and the one
            // below.
            canvas.sortingOrder = index * 10;
            this.ClosedEvent = closedEvent;
            this.CompletedEvent = completedEvent;

            Animator animator = GetComponent<Animator>();
            animator.Play("Open");

            if (animeEndEvent != null)
            {
                // The callback is added only when a handler is given. The subscription ends with
                // this component through AddTo.
                animator.EndAsObservable()
                    .Subscribe(info => {
                        animeEndEvent();
                    })
                    .AddTo(this);
            }
        }

        public void Include(PopupPresenterBase presenter)
        {
            presenter.transform.SetParent(transform);
            presenter.transform.localScale = Vector3.one;
            // One above the window, so the presenter draws over the window's own canvas.
            presenter.Canvas.sortingOrder = canvas.sortingOrder + 1;
            includedObject = presenter.gameObject;
            RequestCanvasGroupAlphaCopy(presenter);
        }

        /// <summary>
        /// Clearing the field before the call means a second Close, or a Close made from inside the
        /// handler, does nothing.
        /// </summary>
        public void Close()
        {
            if (ClosedEvent != null)
            {
                var eve = ClosedEvent;
                ClosedEvent = null;
                eve();
            }
        }

        public void Disable()
        {
            // Blocks UI input for the whole close animation and releases the block after the
            // completion callback.
            UIManager.ForceBlock(true);
            Animator animator = GetComponent<Animator>();
            animator.PlayAsObservable("Close")
                .Subscribe(info =>
                {
                    // Detaches the presenter before Release so that it is no longer a child of the
                    // window at that point.
                    if (null != includedObject)
                    {
                        includedObject.transform.SetParent(null);
                    }
                    Release();
                    if (CompletedEvent != null)
                    {
                        var eve = CompletedEvent;
                        CompletedEvent = null;
                        eve();
                    }
                    UIManager.ForceBlock(false);
                });
        }

        /// <summary>
        /// Makes sure the presenter canvas has a CanvasGroup and starts it at alpha 0, so it
        /// appears only as the window animates in. Any earlier copy subscription is disposed, so
        /// only the last included presenter is followed.
        /// </summary>
        private void RequestCanvasGroupAlphaCopy(PopupPresenterBase presenter)
        {
            CanvasGroup g = presenter.Canvas.GetComponent<CanvasGroup>();
            if (g == null)
            {
                g = presenter.Canvas.gameObject.AddComponent<CanvasGroup>();
            }
            g.alpha = 0f;
            if (alphaCopySubscription != null)
            {
                alphaCopySubscription.Dispose();
            }
            alphaCopySubscription = this.UpdateAsObservable()
                .Where(x => g != null && canvasGroup != null)
                .Subscribe(_ =>
                {
                    g.alpha = canvasGroup.alpha;
                });
        }
    }
}
