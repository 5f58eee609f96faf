/*
 * Central popup stack: a lazily created, scene-persistent singleton that keeps open PopupWindows
 * in a list whose last element is the topmost. Open takes a presenter, places it in a new window,
 * points it at the shared popup camera and raises that camera's depth for errors. The convenience
 * methods (simple, warning, error, asset, manual, yes/no, maintenance) instantiate a presenter
 * prefab and route through Open. OnClose pops the top window and resets the error state.
 * Initialize must run first so the back button and the darkened back canvas follow the stack.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using VELBEVEX.AssetBundle;
using VELBEVEX.Text;

namespace Marine
{
    public class PopupWindowManager : MonoBehaviour
    {
        private static PopupWindowManager instance = null;

        /// <summary>
        /// インスタンスを取得
        /// </summary>
        public static PopupWindowManager Instance
        {
            get
            {
                if (null == instance)
                {

                    // The first access loads the "PopupWindowManager" prefab from Resources and
                    // keeps it across scene loads. Later accesses return the same object.
                    instance = Instantiate(Resources.Load<PopupWindowManager>("PopupWindowManager"));
                    DontDestroyOnLoad(instance);
                }
                return instance;
            }
        }

        [SerializeField]
        private Camera popupCamera = null;

        [SerializeField]
        private Canvas backCanvas = null;

        [SerializeField]
        UnityEngine.UI.Button backButton = null;

        [SerializeField]
        private PopupWindow popupWindowBase = null;

        [SerializeField]
        private Marine.SimplePopupPresenter simplePopup;

        [SerializeField]
        private Marine.Menu.Popup.SimpleYesNoPopupPresenter simpleYesNoPopup;
        [SerializeField]
        private ManualPopup manualPopup;

        [SerializeField]
        private Marine.Menu.SimpleWebPopupPresenter webPopup;
        [SerializeField]
        private Marine.Menu.NonClosePopupPresenter nonClosePopup;
        [SerializeField]
        private Marine.Menu.Popup.MaintenancePopupPresenter maintenancePopup;

        private List<PopupWindow> popupWindowList = new List<PopupWindow>();

        public System.Action OnAnimationEnd = () => { };

        /// <summary>
        /// Each call adds another pair of subscriptions. The back button closes only the top
        /// window, and only when its presenter does not disable the back button. A missing
        /// presenter is treated as allowing the close.
        /// </summary>
        public static void Initialize()
        {
            Instance.backButton.OnClickAsObservableWithTime()
                .Where(_ => 0 < Instance.popupWindowList.Count)
                .Subscribe(_ =>
                {
                    var window = instance.popupWindowList[Instance.popupWindowList.Count - 1];
                    var presenter = window.GetComponentInChildren<PopupPresenterBase>();
                    //	presenter == null の場合は一旦Errorを許可する
                    if ((null == presenter) || (false == presenter.IsBackButtonDisable))
                    {
                        instance.OnClose();
                    }
                });


            CanvasGroup backCanvas = Instance.backCanvas.GetComponent<CanvasGroup>();
            Instance.UpdateAsObservable().Subscribe(_ =>
            {
                // Empty stack: hide the back canvas at once and deactivate the button, only when
                // it is still active.
                if (Instance.popupWindowList.Count == 0)
                {
                    if (Instance.backButton.gameObject.activeInHierarchy)
                    {
                        backCanvas.alpha = 0;
                        Instance.backButton.gameObject.SetActive(false);
                    }
                }
                else if (0 < Instance.popupWindowList.Count)
                {
                    if (!Instance.backButton.gameObject.activeInHierarchy)
                    {
                        Instance.backButton.gameObject.SetActive(true);
                    }
                    // The back canvas fades in at 5 per second, so going from 0 to 1 takes about
                    // 0.2 s.
                    backCanvas.alpha = Mathf.Min(1f, backCanvas.alpha + Time.deltaTime * 5);
                }
            });
        }

        /// <summary>
        /// True while at least one window is in the stack, including one that is still playing its
        /// close animation.
        /// </summary>
        public static bool IsOpened { get { return 0 < Instance.popupWindowList.Count; } }

        public static PopupWindow Open(PopupPresenterBase presenter, Action completedEvent = null)
        {
            PopupWindow popupWindow = Instance.GetWindow(completedEvent);

            popupWindow.Include(presenter);

            presenter.SetCamera(PopupCamera);
            presenter.AddCanvasAspectFitter();
            // Error popups raise the camera to depth 95 instead of 85. OnClose puts it back to 85.
            Instance.popupCamera.depth = IsError ? 95 : 85;
            return popupWindow;
        }
        public static PopupWindow Open(PopupPresenterBase presenter, Action completedEvent, System.Action animationEndEvent)
        {
            PopupWindow popupWindow = Instance.GetWindow(completedEvent, animationEndEvent);

            popupWindow.Include(presenter);

            presenter.SetCamera(PopupCamera);
            presenter.AddCanvasAspectFitter();
            Instance.popupCamera.depth = IsError ? 95 : 85;
            return popupWindow;
        }

        /// <summary>
        /// The new window's index is the stack size before it is added, so the first window gets 0.
        /// The completion wrapper runs after a close and moves the back canvas under the window now
        /// on top: with one window left, (1-1)*10-5 = -5, which is below window 0.
        /// </summary>
        private PopupWindow GetWindow(Action completedEvent, Action animationEndEvent = null)
        {
            int index = popupWindowList.Count;
            PopupWindow popupWindow = popupWindowBase.GetPrefab();
            popupWindow.transform.SetParent(transform);
            popupWindow.Initialize(index, popupCamera, OnClose, () => {
                backCanvas.sortingOrder = (Instance.popupWindowList.Count - 1) * 10 - 5;
                if (completedEvent != null)
                {
                    completedEvent();
                }
            }, animationEndEvent);
            popupWindowList.Add(popupWindow);
            // The back canvas sits 5 below the new window, e.g. index 1 gives 5, between window 0
            // (0 and 1) and window 1 (10 and 11).
            backCanvas.sortingOrder = index * 10 - 5;
            backButton.interactable = true;
            return popupWindow;
        }

        public static Camera PopupCamera { get { return Instance.popupCamera; } }

        /// <summary>
        /// Goes from the top down. Each Close reaches OnClose, which pops the last entry, so the
        /// indices stay valid as the list shrinks.
        /// </summary>
        public static void CloseAll()
        {
            for (var i = instance.popupWindowList.Count - 1; i >= 0; i--)
            {
                instance.popupWindowList[i].Close();
            }
        }

        /// <summary>
        /// Pops the last window in the list and starts its close animation. Once the list is empty,
        /// the back button stops being interactable. It always resets the camera depth and clears
        /// IsError, even on an empty stack.
        /// </summary>
        private void OnClose()
        {
            var lastIndex = Instance.popupWindowList.Count - 1;
            if (0 <= lastIndex)
            {
                popupWindowList[lastIndex].Disable();
                popupWindowList.RemoveAt(lastIndex);
                if (lastIndex == 0)
                {
                    backButton.interactable = false;
                }
            }
            Instance.popupCamera.depth = 85;
            IsError = false;
        }

        /// <summary>
        /// The OK button is wired to OnClose, so pressing it pops the top window. With
        /// dontAutoClose, the back button is also disabled for this popup.
        /// </summary>
        public static void Open(string title, string message, Action completedEvent = null, bool dontAutoClose = false)
        {
            SimplePopupPresenter popup = GetPopupPresenter<SimplePopupPresenter>(Instance.simplePopup, completedEvent);
            popup.Init(title, message, instance.OnClose, dontAutoClose);
            popup.SetBackButtonDisable(dontAutoClose);
        }

        public static void Warning(string message, Action completedEvent = null)
        {
            Open(TextManager.Get(VELBEVEX.Text.Error.WarningTitle), message, completedEvent);
        }

        public static void Warning(string title, string message, Action completedEvent = null)
        {
            Open(title, message, completedEvent);
        }

        /// <summary>
        /// Set by each error-style entry point before Open, so the popup camera gets the higher
        /// depth. OnClose clears it.
        /// </summary>
        public static bool IsError { get; private set; }

        public static void Error(string message, Action completedEvent = null)
        {
            IsError = true;
            Open(TextManager.Get(VELBEVEX.Text.Error.ErrorTitle), message, completedEvent, true);
        }

        public static void Error(string title, string message, Action completedEvent = null)
        {
            IsError = true;
            Open(title, message, completedEvent, true);
        }

        public static void ErrorCritical()
        {
            ErrorCritical(TextManager.Get(VELBEVEX.Text.Error.MismatchDataError));
        }

        public static void ErrorCritical(string message)
        {
            // After the error popup finishes closing, the player is logged out.
            Error(message, () => GameManager.Logout());
        }

        public static void NetworkError(string message, Action completedEvent = null)
        {
            Error(TextManager.Get(VELBEVEX.Text.Error.NetworkErrorTitle), message, completedEvent);
        }

        public static void AssetLoadCriticalError()
        {
            AssetLoadError(TextManager.Get(VELBEVEX.Text.Error.AssetLoadCriticalErrorMessage), () => GameManager.Logout());
        }

        public static void AssetLoadCriticalError(AssetBundleException exception)
        {
            AssetLoadError(exception.Message, () => GameManager.Logout());
        }

        public static void AssetLoadError(string message = null, Action completedEvent = null)
        {
            IsError = true;
            // Both null and empty messages fall back to the generic asset-load text.
            if (string.IsNullOrEmpty(message))
            {
                message = TextManager.Get(VELBEVEX.Text.Error.AssetLoadErrorMessage);
            }
            Open(TextManager.Get(VELBEVEX.Text.Error.AssetLoadErrorTitle), message, completedEvent, true);
        }

        public static void AssetLoadError(AssetBundleException exception, Action completedEvent = null)
        {
            IsError = true;
            Open(
                TextManager.Get(VELBEVEX.Text.Error.AssetLoadErrorTitle), 
                exception.Message, 
                completedEvent,
                true);
        }

        public static void Manual(ManualType type, System.Action onCompleted = null)
        {
            // The model comes from HomeModel.PopManual. A null result is handled by the overload
            // below.
            var model = SingletonClass<Menu.Home.HomeModel>.Instance.PopManual(type);
            Manual(model, onCompleted);
        }

        public static void Manual(ManualModel model, System.Action onCompleted = null)
        {
            // With no manual to show, the completion callback still runs at once, so callers can
            // chain on it either way.
            if (model == null)
            {
                if (onCompleted != null)
                    onCompleted();
                return;
            }

            // The popup is created only in the callback passed to Load. The completion destroys it
            // after the caller's callback, and the popup closes itself through window.Close.
            model.Load(Instance.gameObject, () =>
            {
                var popup = Instantiate(instance.manualPopup);
                var window = Open(popup, () =>
                {
                    if (onCompleted != null)
                        onCompleted();
                    Destroy(popup.gameObject);
                });
                popup.Init(model, () => window.Close());
            });
        }

        /// <summary>
        /// Instantiates a copy of the prefab, applies UIManager.ForceApply(true) while it is open
        /// and undoes it on completion. The copy is destroyed before the caller's event runs. The
        /// `as` cast gives null if the prefab is not a T.
        /// </summary>
        private static T GetPopupPresenter<T>(PopupPresenterBase presenterBase, Action completedEvent) where T : PopupPresenterBase
        {
            PopupPresenterBase popup = Instantiate(presenterBase);
            UIManager.ForceApply(true);
            Open(popup, () =>
            {
                UIManager.ForceApply(false);
                Destroy(popup.gameObject);
                if (completedEvent != null)
                {
                    completedEvent();
                }
            });
            return popup as T;
        }
        #region 選択式ポップ

        public static void OpenSelect(string title, string message, System.Action yesEvent = null, System.Action noEvent = null, bool dontAutoClose = false)
        {
            Marine.Menu.Popup.SimpleYesNoPopupPresenter popup = Instantiate(Instance.simpleYesNoPopup);
            UIManager.ForceApply(true);

            // Starts as a no-op. The yes and close observers append the matching event, so only
            // the chosen button's handler runs, and it runs after the close animation and
            // destruction. Closing with the back button adds nothing. A null event leaves the
            // delegate unchanged.
            Action closedEvent = () => { };
            popup.SetBackButtonDisable(dontAutoClose);
            PopupWindow window = Open(popup, () => {
                UIManager.ForceApply(false);
                Destroy(popup.gameObject);
                if (closedEvent != null)
                    closedEvent();
            });
            popup.Init(title, message);

            popup.SetYesObserver(() => {
                closedEvent += yesEvent;
                window.Close();
            });
            popup.SetCloseObserver(() => {
                closedEvent += noEvent;
                window.Close();
            });
        }
        public static void NetworkErrorSelect(string message, Action yesEvent = null, Action closeEvent = null)
        {
            IsError = true;
            OpenSelect(TextManager.Get(VELBEVEX.Text.Error.NetworkErrorTitle), message, yesEvent, closeEvent, true);
        }
        #endregion

        public static void OpenWebView(string url, Action onOk = null, string title = null)
        {
            Marine.Menu.SimpleWebPopupPresenter.Create(Instance.webPopup, url, onOk, title);
        }

        public static void NonCloseNetworkError(string title, string message, string buttonText, System.Action buttonEvent)
        {
            IsError = true;
            UIManager.ForceApply(true);

            Marine.Menu.NonClosePopupPresenter popup = Instantiate(Instance.nonClosePopup);
            // This completion only lifts the ForceApply state. The button handler is the way out
            // of the popup.
            Open(popup, () => {
                UIManager.ForceApply(false);
            });
            popup.Init(title, message, buttonText, () => { buttonEvent(); });
        }

        public static void OpenMaintenancePopup(string message, Action closeEvent)
        {
            IsError = true;

            UIManager.ForceApply(true);

            Marine.Menu.Popup.MaintenancePopupPresenter popup = Instantiate(Instance.maintenancePopup);
            Open(popup, () =>
            {
                Destroy(popup.gameObject);
            });
            // Here the input state is restored from the popup's own callback, not on window
            // completion. The completion only destroys the instance.
            popup.Init(message, () =>
            {
                UIManager.ForceApply(false);
                closeEvent();
            });
        }
    }
}
