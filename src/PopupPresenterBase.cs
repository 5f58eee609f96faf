/*
 * Base for popup presenters: it holds the popup's Canvas, an optional local camera and a flag that
 * PopupWindowManager reads to decide whether the back button may close the popup. The manager
 * calls SetCamera and AddCanvasAspectFitter when opening a presenter, so each popup renders
 * through the shared popup camera.
 */
using UnityEngine;

namespace Marine
{
    public class PopupPresenterBase : MonoBehaviour
    {
        [SerializeField] private Canvas canvas;
        public Canvas Canvas
        {
            get
            {
                return canvas;
            }

        }

        /// <summary>
        /// Optional. When set, it is turned off once a shared camera is assigned.
        /// </summary>
        [SerializeField] private GameObject localCamera;

        /// <summary>
        /// False by default, so the back button may close the popup unless SetBackButtonDisable is
        /// called.
        /// </summary>
        private bool disableBackButton;
        public bool IsBackButtonDisable
        {
            get
            {
                return disableBackButton;
            }
        }

        public void SetCamera(Camera camera)
        {
            canvas.worldCamera = camera;
            if (localCamera != null)
            {
                localCamera.SetActive(false);
            }
        }

        public void SetBackButtonDisable(bool disable = true)
        {
            disableBackButton = disable;
        }

        /// <summary>
        /// The parameter hides the field, so this sets the camera on the canvas passed in, not on
        /// this popup's own canvas.
        /// </summary>
        public void SetCameraToCanvas(Canvas canvas)
        {
            canvas.worldCamera = PopupWindowManager.PopupCamera;
        }

        /// <summary>
        /// アスペクト比を保ってCanvasサイズを可変にする
        /// </summary>
        public void AddCanvasAspectFitter()
        {
            // Includes a Canvas on this object itself. The null check lets repeated calls from
            // each Open add at most one fitter per canvas.
            var _cs = GetComponentsInChildren<Canvas>();
            foreach(var _c in _cs)
            {
                if (_c.gameObject.GetComponent<CanvasAspectFitter>() == null)
                {
                    _c.gameObject.AddComponent<CanvasAspectFitter>();
                }
            }
        }

    }
}
