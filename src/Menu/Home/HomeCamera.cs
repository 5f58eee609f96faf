/*
 * Orbits the home-screen camera around the flagship model and lets the player turn, tilt and zoom
 * it. UpdateShip sizes the orbit from the ship's Scale and sets the aim height from its category.
 * UpdateShipTrans then eases the camera and the aim point toward a spot on an ellipse around the
 * ship. It runs once on UpdateShip with a rate of 1 and then on every LateUpdate. Drag gestures in
 * OnPressed and pinch gestures in Pinch only edit the static zoom, angle and height rate, so these
 * values outlive the instance. OnInitialize must run first, because it starts both the LateUpdate
 * loop and the double-tap watcher.
 */
using UnityEngine;
using System;
using UniRx;
using UniRx.Triggers;
using System.Linq;
using Marine.Menu;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ホーム画面用カメラ制御クラス.
    /// </summary>
    public class HomeCamera : MonoBehaviour {
        [SerializeField]
        private Transform followObject;
        [SerializeField]
        private Transform aimTarget;
        [SerializeField]
        private Transform aimFollowTarget;

        /// <summary>
        /// Static, so zoom, orbit angle (in degrees) and height rate (0..1) persist when the home
        /// screen is left and re-entered.
        /// </summary>
        private static float currentZoom = 1f;
        private static float currentAngle = 112f;
        private static float currentHeightRate = 0.1f;
        /// <summary>
        /// Ratio of the X radius to the Z radius; below 1, the orbit is a flattened ellipse.
        /// </summary>
        private float distXRate = 0.35f;
        private float distZRate = 1.45f;
        private float moveRateX = 0.20f;
        private float moveRateY = 0.007f;
        private float zoomRate = 0.03f;
        private float aimMoveRate = 0f;
        private float defaultAimMoveRate = 0.6f;
        private float maxHeight = 0f;
        private float distX = 0f;
        private float distZ = 0f;
        private float minZoom = 0.8f;
        private float maxZoom = 1.3f;
        private float minHeight = 0.15f;
        private float defaultDistY = 0.6f;
        private Vector3 defaultAimTargetPos = new Vector3(0f, 0.35f, 0f);

        public void OnInitialize(GameObject shipModel)
        {
            // A null model skips sizing, so distX, distZ and maxHeight stay 0 and the camera
            // collapses toward the pivot until UpdateShip is called.
            if(null != shipModel) {
                this.UpdateShip(shipModel);
            }

            // TakeUntilDisable ends both subscriptions when the component is disabled.
            this.LateUpdateAsObservable().TakeUntilDisable(this).Subscribe(_ => {
                this.UpdateShipTrans();
            });

            // ObserveEveryValueChanged fires on each change of the flag, so Pinch starts once each
            // time a double tap begins, not on every frame of it.
            this.ObserveEveryValueChanged(_ => VELBEVEX.InputManager.IsDoubleTap).TakeUntilDisable(this).Where(x => x && this.enabled).Subscribe(_ => {
                this.Pinch();
            });
        }

        public void UpdateShip(GameObject shipModel) {
            // The model must carry a BattleShipModel component. Its Scale sizes every distance
            // below; for example, Scale 2 gives distZ 2.9, maxHeight 1.2, aimMoveRate 1.2 and
            // distX 1.015.
            var model = shipModel.GetComponent<Marine.Battle.Model.BattleShipModel>();
            var shipScale = model.Scale;
            this.distZ = shipScale * this.distZRate;
            this.maxHeight = shipScale * this.defaultDistY;
            this.aimMoveRate = shipScale * this.defaultAimMoveRate;

            var aimTargetPos = this.defaultAimTargetPos;
            // The category only changes the aim height. Later frames keep this height, because
            // UpdateShipTrans copies aimTarget's current y into aimFollowTarget.
            switch ((VELBEVEX.ShipDefine.ShipCategory)model.Category)
            {
                case VELBEVEX.ShipDefine.ShipCategory.SUBMARINE:
                    aimTargetPos.y = 0.175f;
                    this.aimTarget.localPosition = aimTargetPos;
                    break;
                case VELBEVEX.ShipDefine.ShipCategory.SOLDIER:
                    aimTargetPos.y = 0f;
                    this.aimTarget.localPosition = aimTargetPos;
                    break;
                default:
                    aimTargetPos.y = 0.35f;
                    this.aimTarget.localPosition = aimTargetPos;
                    break;
            }

            this.distX = this.distZ * distXRate;

            // A rate of 1 snaps the camera and aim point to their targets instead of easing toward
            // them.
            this.UpdateShipTrans(1f);
        }

        private void UpdateShipTrans(float lerpRate = 0.15f) {
            // Height rate 0.1 with minHeight 0.15 and maxHeight 1.2 gives 0.255.
            var currHeight = Mathf.Lerp(this.minHeight, this.maxHeight, HomeCamera.currentHeightRate);

            // At the default 112 degrees, rad is about 1.955, cos about -0.375 and sin about
            // 0.927. With Scale 2 and zoom 1, the follow point is about (-0.380, 0.255, 2.689).
            var rad = Mathf.PI * HomeCamera.currentAngle / 180f;
            this.aimFollowTarget.localPosition = new UnityEngine.Vector3(0f, this.aimTarget.localPosition.y, Mathf.Sin(rad) * this.aimMoveRate);
            this.followObject.localPosition = new Vector3(Mathf.Cos(rad) * this.distX, currHeight, Mathf.Sin(rad) * this.distZ) * HomeCamera.currentZoom;
            // Lerping the current position by 0.15 each frame covers 15% of the remaining gap per
            // frame.
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, this.followObject.localPosition, lerpRate);
            this.aimTarget.localPosition = Vector3.Lerp(this.aimTarget.localPosition, this.aimFollowTarget.localPosition, lerpRate);
            this.transform.LookAt(this.aimTarget);
        }

        public void OnPressed() {

            // TapをDragに検知される対策
            TapEffectManager.IsDragActive = false;

            // Buffer(2, 1) pairs each frame's mouse position with the previous one, so diff is the
            // per-frame drag delta. The stream ends when the single tap ends.
            this.UpdateAsObservable()
                .TakeWhile(_ => VELBEVEX.InputManager.IsSingleTap)
                .Select(_ => Input.mousePosition)
                .Buffer(2, 1)
                .Select(points => points.Last() - points.First())
                .Subscribe(
                diff =>
                {
                    // Dragging upward lowers the camera: a delta y of 10 cuts the rate by 0.07,
                    // clamped to 0..1.
                    HomeCamera.currentHeightRate = Mathf.Clamp(HomeCamera.currentHeightRate - diff.y * this.moveRateY, 0f,1f);
                    // The angle is not wrapped; sin and cos make any value valid. A delta x of 10
                    // turns the camera by 2 degrees.
                    HomeCamera.currentAngle -= diff.x * this.moveRateX;
                },
                () =>
                {
                    // Completion re-enables drag detection, which was turned off for the length of
                    // the gesture.
                    TapEffectManager.IsDragActive = true;
                });
        }

        private void Pinch() {
            this.UpdateAsObservable()
                .TakeWhile(_ => VELBEVEX.InputManager.IsDoubleTap)
                .Select(_ => VELBEVEX.InputManager.DoubleDistance)
                .Buffer(2, 1)
                .Select(dist => dist.Last() - dist.First())
                .Subscribe(diffDist => {
                    // Spreading the fingers shrinks zoom, and zoom scales the whole follow offset,
                    // so the camera moves closer. A distance gain of 10 lowers zoom by 0.3,
                    // clamped to 0.8..1.3.
                    HomeCamera.currentZoom = Mathf.Clamp(HomeCamera.currentZoom - diffDist * this.zoomRate, this.minZoom, this.maxZoom);
                });
        }
    }
}
