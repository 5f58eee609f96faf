/*
 * Loads the ship and airplane assets a battle needs, keyed by model index, and calls back once
 * both kinds are ready. Each entry point resets the shared counters, flags and dictionaries, fills
 * the index arrays and then starts two independent sequential chains. LoadShipModel and
 * LoadAirPlaneModel each load one model, store it, advance their current index and reschedule
 * themselves on the next frame, and each sets its done flag after the last index.
 * CheckAllModelsLoaded polls both flags every frame. Other classes, such as BattleAirplaneObject,
 * read the dictionaries once loading has finished.
 */
using DG.Tweening;
using Marine.Battle.Logic;
using Marine.Battle.Model;
using Marine.Ship;
using UniRx;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Marine.AssetBundle;
using UniRx.Triggers;
using Unity.Linq;

namespace Marine.Battle
{
    public class BattleAssetBundleLoader : SingletonMonoBehaviour<BattleAssetBundleLoader>
    {
        /// <summary>
        /// This is the position in shipModelIndexArray of the ship model being loaded. It stays the
        /// same after a failed load, so the same model is retried.
        /// </summary>
        int shipModelCurrentIndex = 0;
        int[] shipModelIndexArray;
        int planeModelCurrentIndex = 0;
        int[] planeModelIndexArray;
        /// <summary>
        /// Each flag is set to true either up front, when there is nothing to load, or by its chain
        /// after the last model. CheckAllModelsLoaded waits for both.
        /// </summary>
        bool isAllShipModelsLoaded;
        bool isAllAirplaneModelsLoaded;

        public Dictionary<int, IList<GameObject>> ShipPrefabsDictionary { get { return shipPrefabsDictionary; } }
        private Dictionary<int, IList<GameObject>> shipPrefabsDictionary;
        /// <summary>
        /// Each list holds the High asset info first and the Low asset info second.
        /// </summary>
        public Dictionary<int, IList<ShipAssetInfo>> ShipAssetInfoDictionary { get { return shipAssetInfoDictionary; } }
        private Dictionary<int, IList<ShipAssetInfo>> shipAssetInfoDictionary;
        /// <summary>
        /// Each list holds Air_High then Air_Low; the ground dictionary below holds Ground_High
        /// then Ground_Low.
        /// </summary>
        public Dictionary<int, IList<GameObject>> AirplaneAirPrefabsDictionary { get { return airplaneAirPrefabsDictionary; } }
        private Dictionary<int, IList<GameObject>> airplaneAirPrefabsDictionary;
        public Dictionary<int, IList<GameObject>> AirplaneGroundPrefabsDictionary { get { return airplaneGroundPrefabsDictionary; } }
        private Dictionary<int, IList<GameObject>> airplaneGroundPrefabsDictionary;

        /// <summary>
        /// Player ships come before enemy ships, and each model id is loaded once no matter how
        /// many ships use it. At least one ship is needed, because LoadShipModel always reads the
        /// first element of the index array.
        /// </summary>
        public void LoadPrefabsFromAssetBundle(List<BattleLogicShipData> playerShipList, List<BattleLogicShipData> enemyShipList, System.Action onAllModelLoaded)
        {
            planeModelCurrentIndex = 0;
            shipModelCurrentIndex = 0;
            isAllShipModelsLoaded = false;
            isAllAirplaneModelsLoaded = false;

            shipPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            shipAssetInfoDictionary = new Dictionary<int, IList<ShipAssetInfo>>();
            airplaneAirPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            airplaneGroundPrefabsDictionary = new Dictionary<int, IList<GameObject>>();

            var shipList = new List<BattleLogicShipData>();
            shipList.AddRange(playerShipList);
            shipList.AddRange(enemyShipList);
            // For ModelIds 3, 3 and 5 this gives [3, 5], so model 3 is loaded only once.
            shipModelIndexArray = shipList.Select(x => x.ModelId).Distinct().ToArray();

            var airplaneList = new List<BattleAirplane>();
            foreach (var ships in shipList)
            {
                if (ships.AirplaneList != null)
                {
                    airplaneList.AddRange(ships.AirplaneList);
                }
            }
            planeModelIndexArray = airplaneList.Select(x => x.ModelIndex).Distinct().ToArray();

            // With no airplanes the airplane chain never starts, so the flag is set here;
            // otherwise the completion check would never see it become true.
            if (0 == planeModelIndexArray.Length)
            {
                isAllAirplaneModelsLoaded = true;
            }
            else
            {
                // The ship chain is started without waiting for the airplane chain.
                LoadAirPlaneModel();
            }

            LoadShipModel();

            //ロード完了判定
            StartCoroutine(CheckAllModelsLoaded(onAllModelLoaded));
        }

        /// <summary>
        /// Loads the four qualities of one airplane model in a fixed order: Air_High, Air_Low,
        /// Ground_High, Ground_Low. Each subscription is made inside the previous success handler.
        /// Any error logs the message and offers a retry, which restarts this model from Air_High
        /// with new lists while planeModelCurrentIndex stays unchanged.
        /// </summary>
        private void LoadAirPlaneModel()
        {
            var modelIndex = planeModelIndexArray[planeModelCurrentIndex];
            System.IObservable<GameObject> highPolyAirModelObservable = AirplaneModelLoader.Instance.LoadAirplaneAsObservable(modelIndex, AirplaneModelQuality.Air_High);
            System.IObservable<GameObject> lowPolyAirModelObservable = AirplaneModelLoader.Instance.LoadAirplaneAsObservable(modelIndex, AirplaneModelQuality.Air_Low);
            System.IObservable<GameObject> highPolyGroundModelObservable = AirplaneModelLoader.Instance.LoadAirplaneAsObservable(modelIndex, AirplaneModelQuality.Ground_High);
            System.IObservable<GameObject> lowPolyGroundModelObservable = AirplaneModelLoader.Instance.LoadAirplaneAsObservable(modelIndex, AirplaneModelQuality.Ground_Low);
            List<GameObject> airPrefabList = new List<GameObject>();
            highPolyAirModelObservable.Subscribe(highPrefab =>
            {
                // airPrefabList is shared by the nested handlers. High is added before Low, which
                // is the order BattleAirplaneObject instantiates them in.
                airPrefabList.Add(highPrefab);
                lowPolyAirModelObservable.Subscribe(lowPrefab =>
                {
                    airPrefabList.Add(lowPrefab);
                    // Set, not added, so a retry after a failed ground load replaces this entry.
                    airplaneAirPrefabsDictionary[modelIndex] = airPrefabList;

                    List<GameObject> groundPrefabList = new List<GameObject>();
                    highPolyGroundModelObservable.Subscribe(groundHighPrefab =>
                    {
                        groundPrefabList.Add(groundHighPrefab);
                        lowPolyGroundModelObservable.Subscribe(groundLowPrefab =>
                        {
                            groundPrefabList.Add(groundLowPrefab);
                            // Unlike the air entry, this uses Add, so a model index that appears
                            // twice in the index array throws here. The list overload removes
                            // duplicates, but the array overloads do not.
                            airplaneGroundPrefabsDictionary.Add(modelIndex, groundPrefabList);
                            // Only the last model sets the done flag. A load error shows the
                            // asset load error popup, whose close retries this model.
                            if (planeModelCurrentIndex < planeModelIndexArray.Length - 1)
                            {
                                planeModelCurrentIndex++;
                                // The index is advanced before the next frame's call, so that call
                                // loads the following model.
                                Observable.NextFrame().Subscribe(x => { LoadAirPlaneModel(); });
                            }
                            else
                            {
                                isAllAirplaneModelsLoaded = true;
                            }
                        }, ex =>
                        {
                            VELBEVEX.LHDebug.Log(ex.Message);
                            PopupWindowManager.AssetLoadError(ex.Message, () => LoadAirPlaneModel());
                        });
                    }, ex =>
                    {
                        VELBEVEX.LHDebug.Log(ex.Message);
                        PopupWindowManager.AssetLoadError(ex.Message, () => LoadAirPlaneModel());
                    });
                }, ex =>
                {
                    VELBEVEX.LHDebug.Log(ex.Message);
                    PopupWindowManager.AssetLoadError(ex.Message, () => LoadAirPlaneModel());
                });
            }, ex =>
            {
                VELBEVEX.LHDebug.Log(ex.Message);
                PopupWindowManager.AssetLoadError(ex.Message, () => LoadAirPlaneModel());
            });
        }

        /// <summary>
        /// Loads High and then Low for the current ship model through callbacks. If either result
        /// is null, it logs and reloads the same model from High on the next frame with a fresh
        /// list, and it keeps doing this until both arrive.
        /// </summary>
        private void LoadShipModel()
        {
            var modelIndex = shipModelIndexArray[shipModelCurrentIndex];
            var prefabList = new List<ShipAssetInfo>();
            SingletonClass<ShipModelLoader>.Instance.LoadAssetInfo(modelIndex, ShipModelQuality.High,
                highPrefab =>
                {
                    if (highPrefab == null)
                    {
                        VELBEVEX.LHDebug.Log($"★艦モデル{modelIndex}(High) はnullです！！");
                        Observable.NextFrame().Subscribe(x => { LoadShipModel(); });
                        return;
                    }

                    prefabList.Add(highPrefab);
                    VELBEVEX.LHDebug.Log($"■艦モデル {modelIndex} High 読み込み完了");
                    SingletonClass<ShipModelLoader>.Instance.LoadAssetInfo(modelIndex, ShipModelQuality.Low,
                        lowPrefab =>
                        {
                            if (lowPrefab == null)
                            {
                                VELBEVEX.LHDebug.Log($"★艦モデル{modelIndex}(Low) はnullです！！");
                                Observable.NextFrame().Subscribe(x => { LoadShipModel(); });
                                return;
                            }

                            prefabList.Add(lowPrefab);
                            // Add throws if the same model id was stored before, which happens
                            // only when the index array repeats an id.
                            shipAssetInfoDictionary.Add(modelIndex, prefabList);
                            VELBEVEX.LHDebug.Log($"■艦モデル {modelIndex} Low 読み込み完了");
                            if (shipModelCurrentIndex < shipModelIndexArray.Length - 1)
                            {
                                shipModelCurrentIndex++;
                                Observable.NextFrame().Subscribe(x => { LoadShipModel(); });
                            }
                            else
                            {
                                isAllShipModelsLoaded = true;
                            }
                        });
                });
        }

        /// <summary>
        /// Checks both flags once per frame via yield return null, invokes the callback exactly
        /// once when both are true and then ends.
        /// </summary>
        IEnumerator CheckAllModelsLoaded(System.Action onCompleted)
        {
            while (true)
            {
                if (isAllShipModelsLoaded && isAllAirplaneModelsLoaded)
                {
                    onCompleted();
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Loads airplanes only. The ship flag starts as true, the ship array is empty and
        /// LoadShipModel is never called, so only the airplane chain decides when the callback
        /// runs.
        /// </summary>
        public void LoadAirplanePrefabsFromAssetBundle(int[] airplaneModelIdArray, System.Action onAllModelLoaded)
        {
            planeModelCurrentIndex = 0;
            shipModelCurrentIndex = 0;
            isAllShipModelsLoaded = true;
            isAllAirplaneModelsLoaded = false;

            shipPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            shipAssetInfoDictionary = new Dictionary<int, IList<ShipAssetInfo>>();
            airplaneAirPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            airplaneGroundPrefabsDictionary = new Dictionary<int, IList<GameObject>>();

            shipModelIndexArray = new int[0];
            planeModelIndexArray = airplaneModelIdArray;

            if (0 == airplaneModelIdArray.Length)
            {
                isAllAirplaneModelsLoaded = true;
            }
            else
            {
                LoadAirPlaneModel();
            }

            //ロード完了判定
            StartCoroutine(CheckAllModelsLoaded(onAllModelLoaded));
        }

        /// <summary>
        /// Resets the counters and flags before loading, so this overload can be called again; the
        /// list overload resets them as well.
        /// </summary>
        public void LoadPrefabsFromAssetBundle(int[] shipModelIdArray, int[] airplaneModelIdArray, System.Action onAllModelLoaded)
        {
            planeModelCurrentIndex = 0;
            shipModelCurrentIndex = 0;
            isAllShipModelsLoaded = false;
            isAllAirplaneModelsLoaded = false;

            shipPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            shipAssetInfoDictionary = new Dictionary<int, IList<ShipAssetInfo>>();
            airplaneAirPrefabsDictionary = new Dictionary<int, IList<GameObject>>();
            airplaneGroundPrefabsDictionary = new Dictionary<int, IList<GameObject>>();

            // The arrays are kept by reference and not deduplicated, so the ids must be distinct
            // and the ship array must not be empty.
            shipModelIndexArray = shipModelIdArray;
            planeModelIndexArray = airplaneModelIdArray;

            if (0 == airplaneModelIdArray.Length)
            {
                isAllAirplaneModelsLoaded = true;
            }
            else
            {
                LoadAirPlaneModel();
            }
            LoadShipModel();

            //ロード完了判定
            StartCoroutine(CheckAllModelsLoaded(onAllModelLoaded));
        }
    }
}
