/*
 * Keeps one ship model parented under this object for the home screen. SetModel loads the model by
 * image id through HomeModel, replaces the previous object and, for a carrier, loads and attaches
 * an airplane chosen by the ship's country. Asking for the image id already shown skips loading
 * and reports null.
 */
using System.Linq;
using UniRx;
using UnityEngine;
using Marine.Battle.Logic;
using Marine.Battle.Model;
using Marine.AssetBundle;

namespace Marine.Menu.Home
{
    /// <summary>
    /// ホーム画面の艦船モデルを管理するクラス
    /// </summary>
    public class HomeShipModel : UnityEngine.MonoBehaviour
    {
        [SerializeField] Transform shipEffect = null;

        private int currentFlagShipImageId = 0;
        private GameObject currentShipObject;

        private float shipHeight = 0.02f;

        public void SetModel(int shipImageId, System.Action<GameObject> loadCompletedEvent)
        {
            // Same id: nothing is loaded and the callback gets null, so callers must treat null as
            // unchanged.
            if (this.currentFlagShipImageId == shipImageId)
            {
                loadCompletedEvent(null);
                return;
            }

            HomeModel.Instance.LoadShipModel(
                shipImageId,
                (ship) =>
                {
                    if (null != this.currentShipObject)
                    {
                        // The old object is destroyed immediately, before the new one takes its
                        // place under this transform.
                        DestroyImmediate(this.currentShipObject);
                    }
                    this.InitializeModel(ship);

                    this.currentFlagShipImageId = shipImageId;

                    var cvShipModel = this.currentShipObject.GetComponent<BattleShipModelCV>();
                    if (cvShipModel != null)
                    {
                        // The ship is found by image id among GameModel's ship models; if none
                        // matches, the carrier gets no airplane.
                        var shipModel = GameModel.Instance.ShipModelList.FirstOrDefault(x => x.Value.ImageId == shipImageId).Value;
                        if(shipModel != null)
                        {
                            var countryId = shipModel.CountryId;
                            var airplane = new BattleAirplane(countryId, 1);
                            AirplaneModelLoader.Instance.LoadAirplaneAsObservable(airplane.ModelIndex, AirplaneModelQuality.Ground_High)
                            .Subscribe(prefab =>
                            {
                                // The airplane can arrive after loadCompletedEvent has run, since
                                // it comes through a separate observable.
                                cvShipModel.CreateAirplaneIfCarrierForHome(prefab);
                            });
                        }
                    }

                    loadCompletedEvent(this.currentShipObject);
                });
        }

        /// <summary>
        /// 艦船の初期化を行う
        /// </summary>
        /// <param name="ship">艦船オブジェクト</param>
        void InitializeModel(GameObject ship)
        {
            this.currentShipObject = ship;
            this.currentShipObject.transform.SetParent(this.transform);
            // Places the new ship 0.02 units above this object's origin in local space.
            this.currentShipObject.transform.localPosition = Vector3.up * this.shipHeight;
        }
    }
}
