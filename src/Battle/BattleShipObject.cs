/*
 * Builds and maintains the visible form of one battle ship under this GameObject. Recreate first
 * clears the clones spawned earlier (RemoveModel), then CreateModel instantiates each model asset
 * listed for the model id and registers them with the LOD initializer. It then adds wake trails,
 * funnel smoke and flags, placing them from named nodes found among the descendants. The trail
 * transforms, the model list and isSubmarine are kept in fields that DiveIntoWaterIfSubmarine,
 * ClearAirplanesIfAircareer and SwitchTrailParticle read later, so those methods only act on what
 * the last CreateModel built.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Marine.Battle.Logic;
using Marine.Battle.Model;
using Marine.Ship;
using Unity.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Marine.Battle
{
    public class BattleShipObject : MonoBehaviour
    {
        [SerializeField]
        Vector3 shipModelScale;
        
        [SerializeField]
        Transform submarineMarkPrefab;

        [SerializeField]
        Transform funnelSmokePrefab;

        [SerializeField]
        Transform funnelSmokeWithEnginePrefab;

        [SerializeField]
        Transform[] flagPrefabArray;

        /// <summary>
        /// Transforms of the model instances from the latest CreateModel. The list is cleared there
        /// and read by DiveIntoWaterIfSubmarine and ClearAirplanesIfAircareer.
        /// </summary>
        List<Transform> modelTrList = new List<Transform>();

        /// <summary>
        /// 艦の種類
        /// </summary>
        int category = 1;

        /// <summary>
        /// 艦のトレイル(先頭)
        /// </summary>
        Transform shipHeadParticleTr;
        
        /// <summary>
        /// 艦のトレイル(後方)
        /// </summary>
        Transform shipTrailParticleTr;

        /// <summary>
        /// 艦のトレイル低品質(後方)
        /// </summary>
        Transform shipTrailLowParticleTr;

        /// <summary>
        /// 潜水艦か
        /// </summary>
        bool isSubmarine;

        /// <summary>
        /// Set only by Recreate(BattleLogicShipData). While it is null, CreateModel uses the plain
        /// funnel smoke and country id 0, which adds no flags.
        /// </summary>
        BattleLogicShipData shipData;

        public BattleShipObject()
        {
        }

        /// <summary>
        /// The order matters: shipData and category must be set before CreateModel, which reads
        /// them for smoke, flags and trail prefabs. RemoveModel runs first so the old clones are
        /// detached before the new model's nodes are searched.
        /// </summary>
        public void Recreate(BattleLogicShipData shipData, bool isForCutScene = false)
        {
            this.shipData = shipData;
            RemoveModel();
            category = shipData.Category;
            CreateModel(shipData.ModelId, isForCutScene);
        }

        /// <summary>
        /// Keeps the previous shipData and category. On a fresh object that means category 1, plain
        /// smoke and no flag.
        /// </summary>
        public void Recreate(int modelId, bool isForCutScene)
        {
            RemoveModel();
            CreateModel(modelId, isForCutScene);
        }

        /// <summary>
        /// The asset infos are read through the dictionary indexer, so an id that is not loaded
        /// throws. Each info becomes one model child at the local origin with shipModelScale.
        /// Effects are then placed by searching all descendants for nodes named FRT01, SCREW01,
        /// SMK0* and FLAG0*.
        /// </summary>
        void CreateModel(int modelIndex, bool isForCutScene)
        {
            var shipAssetInfoArray = SingletonMonoBehaviour<BattleAssetBundleLoader>.Instance.ShipAssetInfoDictionary[modelIndex];
            var sw = new Stopwatch();
            sw.Start();
            
            var lodInitializer = GetComponent<LODGroupInitializer>();
            modelTrList.Clear();

            // Takes the EffectScale of the first model that has a BattleShipModel. If there is
            // none it stays 0, and the effects scaled by it are created at zero size.
            float effectScale = 0;
            
            // isSubmarine is reassigned on every pass, so the last model in the array decides it
            // for trails, flags and diving.
            foreach (var info in shipAssetInfoArray) 
            {
                var shipObj = SingletonClass<Marine.Ship.ShipModelLoader>.Instance.CreateShipInstanceFromShipAssetInfo(info);
                var modelTr = shipObj.transform;
                modelTr.SetParent(transform, false);
                modelTr.localPosition = Vector3.zero;
                modelTr.localRotation = Quaternion.identity;
                modelTr.localScale = shipModelScale;
                modelTrList.Add(modelTr);
                
                // 潜水艦か
                isSubmarine = modelTr.GetComponent<BattleShipModelSS>() != null;

                var animator = modelTr.GetComponent<Animator>();
                // Animators stay enabled only when the model is built for a cut scene.
                if (animator != null && !isForCutScene)
                {
                    animator.enabled = false;
                }

                var shipModel = modelTr.GetComponent<BattleShipModel>();
                if (shipModel != null)
                {
                    shipModel.StartRotateRadar();
                    shipModel.StartRotateScrew();
                    if (effectScale == 0)
                    {
                        effectScale = shipModel.EffectScale;
                    }
                }

                // 航空母艦
                if (modelTr.GetComponent<BattleShipModelCV>() != null)
                {
                    shipModel.CreateAirplaneIfCarrier(11);
                }
            }
            
            // All instances are registered in one call after the loop, so the LOD group receives
            // the complete set.
            lodInitializer.RegisterTransforms(modelTrList.ToArray());
            sw.Stop();

            //トレイル生成
            var trailPrefabHead = SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.GetShipTrailHeadPrefab(category);
            // Any of the three prefabs can be null for a category; each null one just skips that
            // effect below.
            var trailPrefabRear = SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.GetShipTrailRearPrefab(category);
            var trailPrefabForSD = SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.GetShipTrailForSDPrefab(category);

            // 船かどうか判定しちゃうよ
            var frtShip = gameObject.Descendants().FirstOrDefault(x => x.name.Equals("FRT01"));
            // Two layouts exist: models with an FRT01 node get trails placed from that node and
            // SCREW01, and all others use fixed local offsets.
            if (frtShip != null)
            {
                if (trailPrefabHead != null)
                {
                    var frtPos = frtShip.transform.localPosition;
                    shipHeadParticleTr = Instantiate(trailPrefabHead, transform, false);
                    // The head trail takes FRT01's local x and z but sits on y 0. That local
                    // position is relative to FRT01's own parent.
                    shipHeadParticleTr.localPosition = new Vector3(frtPos.x, 0, frtPos.z);
                    shipHeadParticleTr.localRotation = transform.localRotation;
                    shipHeadParticleTr.localScale = Vector3.one * effectScale;
                }
                var rearShip = gameObject.Descendants().FirstOrDefault(x => x.name.Equals("SCREW01"));
                if (trailPrefabRear != null && rearShip != null)
                {
                    var rearPos = rearShip.transform.localPosition;
                    shipTrailParticleTr = Instantiate(trailPrefabRear, transform, false);
                    // The rear trail is centred at x 0, raised 0.06 and placed at SCREW01's z. It
                    // is turned 180 degrees to face backward, and it is skipped when there is no
                    // SCREW01 node.
                    shipTrailParticleTr.localPosition = new Vector3(0, 0.06f, rearPos.z);
                    shipTrailParticleTr.localRotation = Quaternion.Euler(0, 180, 0);
                    shipTrailParticleTr.localScale = Vector3.one * effectScale;
                }
                // ここでSDトレイル
                if (trailPrefabForSD != null && !isSubmarine)
                {
                    shipTrailLowParticleTr = Instantiate(trailPrefabForSD, transform);
                    // This uses world position: FRT01's world position raised by 0.012.
                    shipTrailLowParticleTr.position =
                        frtShip.transform.position + new Vector3(0f, 0.012f, 0f);
                    shipTrailLowParticleTr.localRotation = Quaternion.Euler(0, 180, 0);
                    shipTrailLowParticleTr.gameObject.SetActive(true);
                    shipTrailLowParticleTr.localScale = Vector3.one * effectScale;
                }
            }
            else
            {
                // プレハブ型
                var oldEffects = gameObject.Descendants().Where(x => x.name == "Eff_Smoke_Ship");
                foreach (var oldEffect in oldEffects)
                {
                    oldEffect.SetActive(true);
                }

                // 艦頭
                if (trailPrefabHead != null)
                {
                    // The head offset is 3.5 forward, or 1.5 for submarines.
                    float headHeight = 3.5f;
                    if (isSubmarine)
                    {
                        headHeight = 1.5f;
                    }
                    shipHeadParticleTr = Instantiate(trailPrefabHead, transform);
                    shipHeadParticleTr.localPosition = new Vector3(0, 0, headHeight);
                    shipHeadParticleTr.localRotation = Quaternion.Euler(0, 0, 0);
                }

                // 艦後方
                if (trailPrefabRear != null)
                {
                    shipTrailParticleTr = Instantiate(trailPrefabRear, transform);
                    shipTrailParticleTr.localPosition = new Vector3(0, 0.07f, -2.513f);
                    shipTrailParticleTr.localRotation = Quaternion.Euler(0, 180, 0);
                    // The rear trail starts inactive here, but SwitchTrailParticle(true) below
                    // turns it back on unless the device spec is Low.
                    shipTrailParticleTr.gameObject.SetActive(false);
                }
                // ここでSDトレイル
                if (trailPrefabForSD != null && !isSubmarine)
                {
                    shipTrailLowParticleTr = Instantiate(trailPrefabForSD, transform);
                    shipTrailLowParticleTr.localPosition = new Vector3(0f, 0.012f, 3f);
                    shipTrailLowParticleTr.localRotation = Quaternion.Euler(0, 180, 0);
                    shipTrailLowParticleTr.gameObject.SetActive(true);
                }
            }

            // Applies the spec and quality visibility to the new trails. Submarines are skipped
            // there, so their trails keep their instantiated state until DiveIntoWaterIfSubmarine
            // hides them.
            SwitchTrailParticle(true);

            // 煙突描画
            List<string> doneNameList = new List<string>();
            // Smoke spawns at the world position of each node whose name starts with SMK0,
            // parented to this object. A name already handled is skipped, so nodes sharing a name
            // across model parts get only one smoke.
            var targetUnders = gameObject.Descendants().Where(x => x.name.StartsWith("SMK0"));
            foreach (var targetUnder in targetUnders) 
            {
                // 二重で描画防止
                if (doneNameList.Contains(targetUnder.name))
                {
                    continue;
                }
                // エンジンはあっちをだす
                if (shipData != null && shipData.HasEngine)
                {
                    // With an engine but no engine prefab, no smoke is made; it does not fall back
                    // to funnelSmokePrefab.
                    if (funnelSmokeWithEnginePrefab != null)
                    {
                        // エンジンだあああ
                        var smokeFx = Instantiate(
                            funnelSmokeWithEnginePrefab,
                            targetUnder.transform.position,
                            Quaternion.identity,
                            transform
                        );
                        smokeFx.localScale = Vector3.one * effectScale;
                    }
                }
                else if (funnelSmokePrefab != null)
                {
                    // 通常煙突
                    var smokeFx = Instantiate(
                        funnelSmokePrefab, 
                        targetUnder.transform.position, 
                        Quaternion.identity, 
                        transform
                    );
                    smokeFx.localScale = Vector3.one * effectScale;
                }
                // The name is recorded even when no prefab was spawned, so later nodes with the
                // same name are still skipped.
                doneNameList.Add(targetUnder.name);
            }

            // 旗を立てるのだ
            // 潜水艦は無シ
            if (!isSubmarine)
            {
                // Country ids are 1-based indexes into flagPrefabArray.
                var countryId = 0;
                if (shipData != null)
                {
                    countryId = shipData.CountryId;
                }

                var flagTargetUnders = gameObject.Descendants().Where(x => x.name.StartsWith("FLAG0"));
                foreach (var flagTargetUnder in flagTargetUnders)
                {
                    // 二重で描画防止
                    if (doneNameList.Contains(flagTargetUnder.name))
                    {
                        continue;
                    }
                    // This test depends only on countryId, so it ends the loop at the first node.
                    // Example: with 3 flag prefabs, id 3 uses index 2, while id 4 or id 0 adds no
                    // flags.
                    if (flagPrefabArray.Length < countryId || countryId <= 0)
                    {
                        break;
                    }
                    var flagPrefab = flagPrefabArray[countryId - 1];
                    if (flagPrefab != null)
                    {
                        // Parenting with worldPositionStays false keeps the prefab's local values.
                        // The flag is then turned to 270 degrees local yaw and set 0.05 along
                        // world -X from the node.
                        var targetFlag = Instantiate(flagPrefab);
                        targetFlag.SetParent(transform, false);
                        targetFlag.localEulerAngles = new Vector3(0f, 270f, 0f);
                        targetFlag.position =
                            flagTargetUnder.transform.position - 
                            new Vector3(0.05f, 0f, 0f);
                    }
                    // ダブらせ防止
                    doneNameList.Add(flagTargetUnder.name);
                }
            }
        }

        public void RemoveModel()
        {
            // Only direct children whose name ends in "(Clone)" are removed. Every model, trail,
            // smoke, flag and submarine mark made by this class is instantiated and parented here,
            // so each gets that suffix and is cleared on Recreate.
            // They are detached at once, so the new model's node search cannot find them before
            // the deferred Destroy takes effect.
            gameObject.Children().Where(x => x.name.EndsWith("(Clone)")).Destroy(detachParent: true);
        }

        /// <summary>
        /// Does nothing unless the last built model was a submarine. Otherwise it lowers every
        /// model to local y -2 and adds a mark at the origin aligned with the ship, except in cut
        /// scenes. It also hides all three trails.
        /// </summary>
        public void DiveIntoWaterIfSubmarine(bool isCutScene = false)
        {
            if (isSubmarine)
            {
                foreach (var modelTr in modelTrList)
                {
                    modelTr.localPosition = new Vector3(0, -2f, 0);
                }

                if (submarineMarkPrefab != null && !isCutScene)
                {
                    var submarineMarkTr = Instantiate(submarineMarkPrefab, transform);
                    submarineMarkTr.localPosition = Vector3.zero;
                    submarineMarkTr.rotation = transform.rotation;
                }

                if (shipHeadParticleTr != null)
                {
                    shipHeadParticleTr.gameObject.SetActive(false);
                }
                if (shipTrailParticleTr != null)
                {
                    shipTrailParticleTr.gameObject.SetActive(false);
                }
                if (shipTrailLowParticleTr != null)
                {
                    shipTrailLowParticleTr.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Leaves the carrier check to each model's BattleShipModel.RemoveAirplaneIfCarrier.
        /// </summary>
        public void ClearAirplanesIfAircareer()
        {
            foreach (var modelTr in modelTrList) 
            {
                var shipModel = modelTr.GetComponent<BattleShipModel>();
                if (shipModel != null)
                {
                    shipModel.RemoveAirplaneIfCarrier();
                }
            }
        }

        // 飛行機雲的な
        public void SwitchTrailParticle(bool isHighQuality)
        {
            // 潜水艦はパスパス～
            if (!isSubmarine)
            {
                // On Low spec only the low-quality trail is shown, whatever isHighQuality says.
                if (SingletonMonoBehaviour<GameManager>.Instance.Spec == VELBEVEX.Spec.Low)
                {
                    if (shipHeadParticleTr != null)
                    {
                        shipHeadParticleTr.gameObject.SetActive(false);
                    }
                    if (shipTrailParticleTr != null)
                    {
                        shipTrailParticleTr.gameObject.SetActive(false);
                    }
                    if (shipTrailLowParticleTr != null)
                    {
                        shipTrailLowParticleTr.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Otherwise the rear trail stays on, the head trail follows isHighQuality and
                    // the low-quality trail does the opposite. So true shows head and rear, and
                    // false shows rear and low-quality.
                    if (shipHeadParticleTr != null)
                    {
                        shipHeadParticleTr.gameObject.SetActive(isHighQuality);
                    }
                    if (shipTrailParticleTr != null)
                    {
                        shipTrailParticleTr.gameObject.SetActive(true);
                    }
                    if (shipTrailLowParticleTr != null)
                    {
                        shipTrailLowParticleTr.gameObject.SetActive(!isHighQuality);
                    }
                }
            }
        }
    }
}
