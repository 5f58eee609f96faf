/*
 * Drives the edit camera in three ways. Every frame it reads input: middle-drag pans and
 * right-drag rotates, the rotation only in perspective mode. While the right button is held,
 * WASD/QE move the camera, and the mouse wheel dollies it or, in orthographic mode, changes its
 * size. DOTween methods move it smoothly to a null object, back to its default, or to one of four
 * fixed view anchors. ChangeView sets defaultCameraPosition, which SetCameraZoom and ResetCamera
 * interpolate from, so a view should be chosen before zooming. Initialize must run first because
 * it stores the camera every other method uses.
 */
using DG.Tweening;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// カメラコントローラー
    /// </summary>
    public class CameraManager : MonoBehaviour
    {
        //カメラ動作速度
        private const float CameraDuration = 0.12f;

        //カメラ動作関数
        private const Ease CameraEase = Ease.OutCubic;

        //オルソグラフィックカメラのカメラ移動速度
        private const float OrthographicCameraHighSpeedModifier = 4f;

        //パースペクティブカメラのカメラ移動速度
        private const float PerspectiveCameraHighSpeedModifier = 4.8f;

        /// <summary>
        /// デフォルトのカメラの位置
        /// </summary>
        private Vector3 defaultCameraPosition = default;

        /// <summary>
        /// 現在のズーム値
        /// </summary>
        private float currentZoomValue = default;

        /// <summary>
        /// サイドビュー時のオルソサイズ
        /// </summary>
        private float sideViewOrthoSize = 4.5f;

        /// <summary>
        /// トップビュー時のオルソサイズ
        /// </summary>
        private float topViewOrthoSize = 4.5f;

        /// <summary>
        /// フロントビュー時のオルソサイズ
        /// </summary>
        private float frontViewOrthoSize = 3.5f;

        /// <summary>
        /// 操作するカメラ
        /// </summary>
        private Camera targetCamera;

        /// <summary>
        /// カメラのステート
        /// </summary>
        public CameraState State { get; private set; }

        /// <summary>
        /// カメラが変更されたときに発火するサブジェクト
        /// </summary>
        private Subject<Unit> onChangeCameraSubject = new Subject<Unit>();

        /// <summary>
        /// カメラが変更されたときに呼ばれるObservable
        /// </summary>
        /// <returns>Observable</returns>
        public IObservable<Unit> OnChangeCameraAsObservable()
        {
            // Subscribers get a Unit once per frame from Initialize's first update subscription.
            return onChangeCameraSubject;
        }

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        /// <param name="targetCamera">操作するカメラ</param>
        public void Initialize(Camera targetCamera)
        {
            //操作対象のカメラを退避して初期化
            this.targetCamera = targetCamera;
            // Locals captured by the update lambdas, so drag state persists from frame to frame.
            bool isDragCenter = false;
            bool isDragRight = false;
            Vector3 initialCameraPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 initialCameraRotation = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 centerClickPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 rightClickPosition = new Vector3(0.0f, 0.0f, 0.0f);
            // Runs each frame; it notifies onChangeCameraSubject every frame whether or not the
            // camera actually moved.
            this.UpdateAsObservable().Subscribe(_ =>
            {
                //マウスの入力処理
                if (Input.GetMouseButtonDown(2))
                {
                    // The press point and start position are saved, so each frame's pan is
                    // computed from the total offset rather than accumulated deltas.
                    isDragCenter = true;
                    centerClickPosition = Input.mousePosition;
                    initialCameraPosition = targetCamera.transform.position;
                }
                if (Input.GetMouseButtonUp(2))
                {
                    isDragCenter = false;
                }
                // Stays true until the middle button is released.
                if (isDragCenter)
                {
                    Vector3 moveValue = Input.mousePosition - centerClickPosition;
                    // At 0.01 units per pixel, dragging 100 px right and 50 px up moves the camera
                    // 1 unit along -right and 0.5 along -up, so the scene follows the cursor.
                    targetCamera.transform.position = initialCameraPosition - moveValue.x * targetCamera.transform.right * 0.01f - moveValue.y * targetCamera.transform.up * 0.01f;
                }
                if (Input.GetMouseButtonDown(1))
                {
                    isDragRight = true;
                    rightClickPosition = Input.mousePosition;
                    // Rotation is also measured from the angles at press time.
                    initialCameraRotation = targetCamera.transform.eulerAngles;
                }
                if (Input.GetMouseButtonUp(1))
                {
                    isDragRight = false;
                }
                if (isDragRight)
                {
                    // Orthographic views keep their fixed anchor angle; only the perspective view
                    // can be rotated.
                    if (!this.targetCamera.orthographic)
                    {
                        Vector3 moveValue = Input.mousePosition - rightClickPosition;
                        Vector3 euler = targetCamera.transform.eulerAngles;
                        // At 0.1 degree per pixel, a 200 px drag to the right adds 20 degrees of
                        // yaw.
                        euler.y = initialCameraRotation.y + 0.1f * moveValue.x;
                        // Subtracting means dragging upward decreases the X angle, which pitches
                        // the camera up.
                        euler.x = initialCameraRotation.x - 0.1f * moveValue.y;
                        targetCamera.transform.eulerAngles = euler;
                    }
                }
                //キー入力で移動し続ける挙動
                KeyCameraMove();
                //カメラを移動したので変更通知
                onChangeCameraSubject.OnNext(Unit.Default);
            });
            //マウススクロールによるカメラ移動
            this.UpdateAsObservable().Subscribe(_ =>
            {
                MouseWheelCameraMove();
            });
        }

        /// <summary>
        /// カメラ移動
        /// </summary>
        private void KeyCameraMove()
        {
            //右クリックしている時のカメラ移動を実装
            if (Input.GetMouseButton(1))
            {
                // 0.024 units per frame, or 0.1152 with Shift (times 4.8); unlike
                // CameraMoveForwardOrBackward this step is not multiplied by Time.deltaTime.
                float speed = 0.02f * 1.2f;
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    speed *= PerspectiveCameraHighSpeedModifier;
                }
                if (Input.GetKey(KeyCode.D))
                {
                    targetCamera.transform.position += targetCamera.transform.right * speed;
                }
                if (Input.GetKey(KeyCode.A))
                {
                    targetCamera.transform.position -= targetCamera.transform.right * speed;
                }
                if (Input.GetKey(KeyCode.W))
                {
                    // W and S go through the shared method, so in orthographic views they change
                    // orthographicSize instead of moving the camera.
                    CameraMoveForwardOrBackward(true, 3f);
                }
                if (Input.GetKey(KeyCode.S))
                {
                    CameraMoveForwardOrBackward(false, 3f);
                }
                if (Input.GetKey(KeyCode.E))
                {
                    // Vertical moves run at 70% of the strafe speed.
                    targetCamera.transform.position += targetCamera.transform.up * speed * 0.7f;
                }
                if (Input.GetKey(KeyCode.Q))
                {
                    targetCamera.transform.position -= targetCamera.transform.up * speed * 0.7f;
                }
            }
        }

        /// <summary>
        /// マウスホイール操作によるカメラ移動
        /// </summary>
        private void MouseWheelCameraMove()
        {
            // Positive when the wheel scrolls forward, negative backward, zero when idle.
            float scroll = Input.GetAxis("Mouse ScrollWheel");
            if (scroll != 0)
            {
                // The sign alone picks the direction; the wheel always uses base speed 10.
                CameraMoveForwardOrBackward(scroll > 0.0f, 10f);
            }
        }

        /// <summary>
        /// カメラを前後に移動するメソッド
        /// </summary>
        /// <param name="forward">前方向か</param>
        /// <param name="speed">カメラ移動速度</param>
        private void CameraMoveForwardOrBackward(bool forward, float speed)
        {
            // In orthographic mode, moving forward means shrinking the visible size rather than
            // changing position.
            if (targetCamera.orthographic)
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    speed *= OrthographicCameraHighSpeedModifier;
                }
                if (forward)
                {
                    // Example: speed 10 at deltaTime 0.02 shrinks the size by 0.2, or by 0.8 with
                    // Shift (times 4).
                    targetCamera.orthographicSize -= speed * Time.deltaTime;
                    // Clamped so the size never reaches zero or below; zooming out via the else
                    // branch has no upper limit.
                    if (targetCamera.orthographicSize < 0.1f)
                    {
                        targetCamera.orthographicSize = 0.1f;
                    }
                }
                else
                {
                    targetCamera.orthographicSize += speed * Time.deltaTime;
                }
            }
            else
            {
                // Example for the wheel: 10 × 1.2 = 12 units per second, 57.6 with Shift, so 0.24
                // units in a 0.02 s frame without Shift.
                speed *= 1.2f;
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    speed *= PerspectiveCameraHighSpeedModifier;
                }
                if (forward)
                {
                    targetCamera.transform.position += targetCamera.transform.forward * speed * Time.deltaTime;
                }
                else
                {
                    targetCamera.transform.position -= targetCamera.transform.forward * speed * Time.deltaTime;
                }
            }
        }

        /// <summary>
        /// カメラ位置を設定
        /// </summary>
        /// <param name="value">ズーム値</param>
        /// <param name="targetPosition">狙った時の位置</param>
        public void SetCameraZoom(float value, Vector3 targetPosition)
        {
            // Linear blend: value 0 gives the default position, 1 gives targetPosition; from
            // (0,0,-10) toward the origin, 0.3 gives (0,0,-7). Values outside 0–1 are not clamped
            // and extrapolate.
            targetCamera.transform.position = defaultCameraPosition * (1.0f - value) + targetPosition * value;
            // Remembered so ResetCamera can return to the same zoom level.
            currentZoomValue = value;
        }

        /// <summary>
        /// ヌルをフォーカスする
        /// </summary>
        /// <param name="nullPosition">ヌルの位置</param>
        public void FocusCamera(Vector3 nullPosition)
        {
            // The move and rotate tweens run in parallel for 0.12 s; State changes only when the
            // rotation tween completes.
            targetCamera.transform.DOMove(nullPosition, CameraDuration).SetEase(CameraEase);
            targetCamera.transform.DORotate(new Vector3(0.0f, 0.0f, 0.0f), CameraDuration).SetEase(CameraEase).OnComplete(() =>
            {
                State = CameraState.AtNullObject;
            });
        }

        /// <summary>
        /// カメラをデフォルトの位置に戻す
        /// </summary>
        /// <param name="onCompleteAction">アクションが終わった時に呼ぶメソッド</param>
        public void ResetCamera(Action onCompleteAction = null)
        {
            // The same blend as SetCameraZoom, but toward the ship spawn point rather than
            // whatever target was last passed in.
            Vector3 resetPosition = defaultCameraPosition * (1.0f - currentZoomValue) + SharedData.Instance.ShipInstantiateTransform.position * currentZoomValue;
            targetCamera.transform.DOMove(resetPosition, CameraDuration).SetEase(CameraEase);
            // Local rotation zero lines the camera up with the view anchor it was parented to in
            // ChangeView.
            targetCamera.transform.DOLocalRotate(Vector3.zero, CameraDuration).SetEase(CameraEase).OnComplete(() =>
            {
                // The callback is optional and runs before State is set back to Default, so it
                // still sees the previous state.
                if (onCompleteAction != null)
                {
                    onCompleteAction();
                }
                State = CameraState.Default;
            });
        }

        /// <summary>
        /// カメラタイプを切り替える
        /// </summary>
        /// <param name="viewType">ビュータイプ</param>
        /// <param name="onCompleteAction">アクションが終わった時に呼ぶメソッド</param>
        public void ChangeView(ViewType viewType, Action onCompleteAction)
        {
            Transform viewTransform = null;
            switch (viewType)
            {
                case ViewType.QuarterView:
                    // Only the quarter view uses perspective; the orthographic size is left as it
                    // was.
                    targetCamera.orthographic = false;
                    viewTransform = SharedData.Instance.QuarterViewCameraPosition;
                    break;
                case ViewType.SideView:
                    targetCamera.orthographic = true;
                    viewTransform = SharedData.Instance.SideViewCameraPosition;
                    // Each orthographic view restores its preset size, dropping any earlier wheel
                    // zoom.
                    targetCamera.orthographicSize = sideViewOrthoSize;
                    break;
                case ViewType.TopView:
                    targetCamera.orthographic = true;
                    viewTransform = SharedData.Instance.TopViewCameraPosition;
                    targetCamera.orthographicSize = topViewOrthoSize;
                    break;
                case ViewType.FrontView:
                    targetCamera.orthographic = true;
                    viewTransform = SharedData.Instance.FrontViewCameraPosition;
                    targetCamera.orthographicSize = frontViewOrthoSize;
                    break;
                default:
                    Debug.LogError("Unknown ViewType:" + viewType.ToString());
                    break;
            }
            // Becomes the base position for SetCameraZoom and ResetCamera.
            defaultCameraPosition = viewTransform.position;
            // SetParent keeps the world position, so the camera does not jump; the tweens below
            // carry it to the anchor.
            targetCamera.transform.SetParent(viewTransform);
            targetCamera.transform.DOMove(viewTransform.position, CameraDuration).SetEase(CameraEase);
            // onCompleteAction is invoked without a null check here, so callers must pass one;
            // State is not changed by a view switch.
            targetCamera.transform.DORotate(viewTransform.rotation.eulerAngles, CameraDuration).SetEase(CameraEase).OnComplete(() =>
            {
                onCompleteAction();
            });
        }
    }
}
