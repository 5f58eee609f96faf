/*
 * Renders a loaded ship model into a RenderTexture through a dedicated camera and lets the user
 * inspect it. An automatic spin on rotateTarget runs until the user drags. One-finger drags rotate
 * the ship around Y and orbit the camera vertically within a clamp, and two-finger pinches move
 * the camera nearer or farther. Models come from the ShipModelLoader singleton; Load instantiates
 * each one under shipTarget, replacing the previous one. Whether rotateDispose is null switches
 * the per-frame easing on, and that easing drains the rotation amounts the drags accumulate. Input
 * works only after PrepareTouchable is called, and Rerotate rebuilds it.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using UniRx;
using UniRx.Triggers;
using GameObjectExtension;
using Marine.Ship;

namespace Marine.Menu
{
    public class CollectionShipModelSimulator : MonoBehaviour
    {
        [SerializeField]
        private Transform rotateTarget;
        [SerializeField]
        private Camera camera3d;
        [SerializeField]
        private Transform shipTarget;
        /// <summary>
        /// Degrees per second of the automatic spin, scaled by Time.deltaTime.
        /// </summary>
        [SerializeField]
        private float rotateSpeed;
        /// <summary>
        /// Degrees of rotation per unit of finger movement between consecutive frames.
        /// </summary>
        [SerializeField]
        private float swipeSpeed;
        /// <summary>
        /// Multiplies the per-frame change in two-finger distance before it is subtracted from
        /// pinchScale, so spreading the fingers shrinks the scale and brings the camera closer.
        /// </summary>
        [SerializeField]
        private float pinchRate;
        /// <summary>
        /// Bound in degrees on the accumulated vertical orbit zRotate, applied in both directions.
        /// </summary>
        [SerializeField]
        private float rotateZLimit = 45;
        /// <summary>
        /// Fraction of the pending rotation applied each frame while easing, e.g. at 0.15 a pending
        /// 10 degrees applies 1.5 and leaves 8.5.
        /// </summary>
        [SerializeField]
        private float lerpRate = 0.15f;
        [SerializeField]
        private List<CameraType> cameras = new List<CameraType>();
        [SerializeField]
        private Color ambientColor = Color.grey;

        /// <summary>
        /// Numerator for model scaling: each model is scaled to divideScale over its
        /// BattleShipModel.Scale, e.g. Scale 2 gives a local scale of 2.
        /// </summary>
        private float divideScale = 4f;
        /// <summary>
        /// Camera distance multiplier, clamped by pinches to 0.4 through 1.25, so with camDist 18
        /// the camera sits between 7.2 and 22.5 units from the ship.
        /// </summary>
        private float pinchScale = 1f;
        private float pinchScaleMax = 1.25f;
        private float pinchScaleMin = 0.4f;
        private float camDist = 18;

        private GameObject currentModel;

        /// <summary>
        /// Index into cameras; it starts at -1 so the first ChangeCamera call picks entry 0.
        /// </summary>
        private int cameraType = -1;
        /// <summary>
        /// Pending rotations that drags add and the easing update in PrepareTouchable drains.
        /// </summary>
        private float yRotateAmount = 0;
        private float zRotateAmount = 0;
        /// <summary>
        /// Running total of the vertical orbit, kept only to clamp it against rotateZLimit.
        /// </summary>
        private float zRotate = 0;

        /// <summary>
        /// Subscriptions are kept so that PrepareTouchable and Rerotate can tear down the previous
        /// input handling before building a new set.
        /// </summary>
        private IDisposable updateDispose;
        private IDisposable rotateDispose;
        private IDisposable singleTapDispose;
        private IDisposable swipeDispose;
        private IDisposable pinchDispose;

        private void Start()
        {
            cameraType = -1;
            // Because cameraType is reset to -1, ChangeCamera lands on preset 0 and resets the
            // scale and the pending rotation.
            ChangeCamera();

            StartShipRotate();

            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = ambientColor;

            var postEffect = camera3d.gameObject.GetComponent<PostProcessingBehaviour>();
            // Post processing is turned off on low-spec devices.
            postEffect.enabled = GameManager.Instance.Spec != VELBEVEX.Spec.Low;
        }

        public void PreloadModels(int[] shipImageIds, Action completedEvent)
        {
            // Duplicates are removed first, so the completion count matches the number of distinct
            // load requests. With an empty array no callback fires, so completedEvent is not
            // called.
            shipImageIds = shipImageIds.Distinct().ToArray();
            int loadedCount = 0;

            foreach (int id in shipImageIds)
            {
                // Local copy captured by the load callback.
                int shipImageId = id;
                ShipModelLoader.Instance.Load(shipImageId, ShipModelQuality.High
                                              , gameObject, (obj) =>
                                                  {
                                                      // The counter is shared by all callbacks; whichever
                                                      // brings it up to the array length fires
                                                      // completedEvent, e.g. with 3 ids only the third
                                                      // callback to finish completes.
                                                      if (shipImageIds.Length <= ++loadedCount)
                                                      {
                                                          completedEvent();
                                                      }
                                                  }
                                              );
            }
        }

        /// <summary>
        /// SetTexture instantiates the loaded model, replacing the previous one, before
        /// completedEvent runs.
        /// </summary>
        public void Load(int shipImageId, RenderTexture tex, Action completedEvent)
        {
            ShipModelLoader.Instance.Load(shipImageId, ShipModelQuality.High
                                          , gameObject, (obj) =>
                                              {
                                                  SetTexture(tex, obj);
                                                  completedEvent();
                                              }
                                          );
        }

        public void PrepareTouchable()
        {
            // Restarts the automatic spin, which also keeps the easing update paused until the
            // next drag disposes the spin.
            StartShipRotate();

            if (updateDispose != null) updateDispose.Dispose();
            if (singleTapDispose != null) singleTapDispose.Dispose();
            if (swipeDispose != null) swipeDispose.Dispose();
            if (pinchDispose != null) pinchDispose.Dispose();

            // Pulls the camera back along its forward vector, so it views the ship from camDist
            // times pinchScale.
            camera3d.transform.localPosition = shipTarget.localPosition - camera3d.transform.forward * camDist * pinchScale;

            yRotateAmount = 0;
            zRotateAmount = 0;

            // Easing runs only while the automatic spin is off. Each frame it applies lerpRate of
            // the pending yaw to the ship, and lerpRate of the pending pitch as an orbit of the
            // camera around shipTarget about world X. It then keeps 1 - lerpRate of each amount,
            // so the motion decays geometrically after a drag ends.
            updateDispose = this.UpdateAsObservable().Where(x => rotateDispose == null).Subscribe(_ =>
                {
                    rotateTarget.Rotate(new Vector3(0 , Mathf.Lerp(0, yRotateAmount, lerpRate), 0));
                    yRotateAmount = Mathf.Lerp(0, yRotateAmount, 1 - lerpRate);

                    camera3d.transform.RotateAround(shipTarget.localPosition, Vector3.right, Mathf.Lerp(0, zRotateAmount, lerpRate));
                    zRotateAmount = Mathf.Lerp(0, zRotateAmount, 1 - lerpRate);
                });

            // Each time the single-tap flag turns true, a drag stream starts and lasts while the
            // flag stays true.
            singleTapDispose = this.ObserveEveryValueChanged(__ => VELBEVEX.InputManager.IsSingleTap)
                .Where(x => x).
                Subscribe(__ =>
                          {
                              swipeDispose = this.UpdateAsObservable().TakeWhile(_ => VELBEVEX.InputManager.IsSingleTap)
                                  .Select(_ => VELBEVEX.InputManager.SinglePosition).Buffer(2, 1).Select(points => points.Last() - points.First())
                                  .Do(_ =>
                                      {
                                          // The first drag delta stops the automatic spin, which
                                          // lets the easing update start applying the accumulated
                                          // amounts.
                                          if (rotateDispose != null)
                                          {
                                              rotateDispose.Dispose();
                                              rotateDispose = null;
                                          }
                                      })
                                  .Subscribe(delta =>
                                      {
                                          var yRotate = delta.x * swipeSpeed;
                                          var zRotate = delta.y * swipeSpeed;

                                          // When the total passes the limit, the excess is taken
                                          // back from both the total and this frame's step, e.g.
                                          // with limit 45, total 40 and step 8, the total becomes
                                          // 45 and the step 3.
                                          this.zRotate += zRotate;
                                          if (this.zRotate > this.rotateZLimit)
                                          {
                                              var subAmount = this.zRotate - this.rotateZLimit;
                                              this.zRotate -= subAmount;
                                              zRotate -= subAmount;
                                          }
                                          else if (this.zRotate < -this.rotateZLimit)
                                          {
                                              var subAmount = this.zRotate + this.rotateZLimit;
                                              this.zRotate -= subAmount;
                                              zRotate -= subAmount;
                                          }
                                          
                                          // Horizontal movement feeds the yaw and vertical
                                          // movement feeds the orbit; the easing update consumes
                                          // both.
                                          yRotateAmount += yRotate;
                                          zRotateAmount += zRotate;
                                      });
                          });
            // Pinch follows the same pattern on the double-tap flag, taking the difference in
            // DoubleDistance between consecutive frames.
            pinchDispose = this.ObserveEveryValueChanged(__ => VELBEVEX.InputManager.IsDoubleTap)
                .Where(x => x)
                .Subscribe(__ =>
                    {
                        this.UpdateAsObservable().TakeWhile(_ => VELBEVEX.InputManager.IsDoubleTap)
                            .Select(_ => VELBEVEX.InputManager.DoubleDistance).Buffer(2, 1).Select(dist => dist.Last() - dist.First())
                            .Subscribe(delta =>
                                {
                                    // A growing distance gives a positive delta and lowers
                                    // pinchScale, moving the camera closer. The result is clamped
                                    // to pinchScaleMin through pinchScaleMax, e.g. scale 1, rate
                                    // 0.01 and delta 30 give 0.7.
                                    pinchScale -= pinchRate * delta;
                                    if (pinchScale > pinchScaleMax)
                                    {
                                        pinchScale = pinchScaleMax;
                                    }
                                    if (pinchScale < pinchScaleMin)
                                    {
                                        pinchScale = pinchScaleMin;
                                    }

                                    camera3d.transform.localPosition = shipTarget.localPosition - camera3d.transform.forward * camDist * pinchScale;
                                });
                    });
        }

        /// <summary>
        /// Rebuilds input handling through PrepareTouchable, which also restarts the automatic spin
        /// and zeros the pending rotations.
        /// </summary>
        public void Rerotate()
        {
            if (updateDispose != null)
            {
                updateDispose.Dispose();
                updateDispose = null;
            }
            if (singleTapDispose != null) singleTapDispose.Dispose();
            if (pinchDispose != null) pinchDispose.Dispose();

            PrepareTouchable();
        }

        public void ChangeCamera()
        {
            cameraType++;
            // Wraps back to 0 after the last preset, so repeated calls cycle through the presets.
            // cameras needs at least one entry, as the index is read below.
            if (cameraType > cameras.Count - 1 || cameraType < 0) cameraType = 0;

            pinchScale = 1f;
            yRotateAmount = 0;
            zRotateAmount = 0;
            // The camera is placed camDist from the ship along the direction toward the preset's
            // position and takes the preset's rotation directly, so the preset's own distance from
            // the ship does not matter.
            var lookDir = (cameras[cameraType].Pos - shipTarget.localPosition).normalized;
            camera3d.transform.localPosition = shipTarget.localPosition + lookDir * camDist * pinchScale;
            camera3d.transform.eulerAngles = cameras[cameraType].Rot;
        }

        private void SetTexture(RenderTexture tex, GameObject obj)
        {
            // Destroys the previous model so that only one copy sits under shipTarget.
            if (currentModel != null)
            {
                UnityEngine.Object.Destroy(currentModel.gameObject);
            }
            camera3d.targetTexture = tex;
            camera3d.gameObject.SetActive(true);

            currentModel = Instantiate(obj, shipTarget);
            this.SetLayer("ModelSimulator", true);

            // The scale is read from the loaded source object, not from the new instance.
            var s = obj.GetComponent<Battle.Model.BattleShipModel>().Scale;
            currentModel.transform.localScale = Vector3.one * (divideScale / s);
        }

        private void StartShipRotate()
        {
            if (rotateDispose != null)
                rotateDispose.Dispose();
            // Spins rotateTarget at rotateSpeed degrees per second, independent of frame rate.
            rotateDispose = this.UpdateAsObservable().Subscribe(_ => rotateTarget.Rotate(new Vector3(0, rotateSpeed * Time.deltaTime, 0)));
        }

        void OnDestroy()
        {
            ShipModelLoader.Release();
        }
     }
}
