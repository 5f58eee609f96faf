/*
 * Shows a rotating 3D ship model that a dedicated camera renders into a RenderTexture supplied by
 * the caller. Start spins the rotate target every frame and sets flat ambient lighting.
 * PreloadModels requests several ship models through ShipModelLoader and fires one callback once
 * every distinct id has reported back. Load fetches one model, then SetTexture replaces the shown
 * model with a new instance under shipTarget, scaled to a common size. The loader is released when
 * this object is destroyed.
 */
using System;
using UnityEngine;
using System.Linq;
using Marine.Ship;
using UniRx;
using UniRx.Triggers;
using Extensions = GameObjectExtension.ExtensionClass;
using Marine.Battle.Model;

namespace Marine.Menu
{
    public class ShipModelSimulator : MonoBehaviour
    {
        [SerializeField] private Transform rotateTarget;
        [SerializeField] private Camera camera3d;
        [SerializeField] private Transform shipTarget;
        [SerializeField] private float rotateSpeed;
        [SerializeField] private Color ambientColor = Color.grey;
        private GameObject currentModel = null;
        /// <summary>
        /// Target size factor: the instance's scale becomes divideScale divided by the model's own
        /// Scale, so Scale 2 gives 4 / 2 = 2.
        /// </summary>
        private float divideScale = 4f;

        void Start()
        {
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    // Spins around the Y axis at rotateSpeed degrees per second; multiplying by
                    // deltaTime makes the speed independent of frame rate.
                    this.rotateTarget.Rotate(new Vector3(0, this.rotateSpeed * Time.deltaTime, 0));
                });

            // Sets the global RenderSettings to flat ambient light in one colour, which affects
            // the whole scene, not only this object.
            RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
            RenderSettings.ambientLight = this.ambientColor;
        }

        public void PreloadModels(int[] shipImageIds, Action completedEvent)
        {
            // Duplicates are removed so each id is requested once and the count below matches the
            // requests; {5, 5, 7} loads two models and completes after the second callback.
            shipImageIds = shipImageIds.Distinct().ToArray();
            int loadedCount = 0;
            foreach (int id in shipImageIds)
            {
                int copyId = id;
                ShipModelLoader.Instance.Load(copyId, ShipModelQuality.High, gameObject, (obj) =>
                {
                    // Completes on whichever callback arrives last; an empty array starts no
                    // loads, so completedEvent never runs.
                    if (++loadedCount >= shipImageIds.Length)
                    {
                        completedEvent();
                    }
                });
            }
        }

        public void Load(int shipImageId, RenderTexture tex, Action completedEvent)
        {
            ShipModelLoader.Instance.Load(shipImageId, ShipModelQuality.High, this.gameObject, (obj) =>
            {
                this.SetTexture(tex, obj);
                completedEvent();
            });
        }

        private void SetTexture(RenderTexture tex, GameObject obj)
        {
            // Only one model is shown at a time; the previous instance is destroyed before the new
            // one is made.
            if (null != this.currentModel)
            {
                GameObject.Destroy(this.currentModel.gameObject);
            }

            this.camera3d.targetTexture = tex;
            this.camera3d.gameObject.SetActive(true);
            this.currentModel = GameObject.Instantiate(obj, shipTarget);
            Extensions.SetLayer(this, "ModelSimulator", true);

            // Scale is read from the loaded object's BattleShipModel, so that component must be
            // present or this line throws.
            float scale = obj.GetComponent<BattleShipModel>().Scale;
            this.currentModel.transform.localScale = Vector3.one * (divideScale / scale);
        }

        void OnDestroy()
        {
            ShipModelLoader.Release();
        }
    }
}
