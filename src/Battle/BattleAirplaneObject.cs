/*
 * Builds and removes one airplane model under this object, using prefabs the battle loader has
 * already fetched, and animates parts of it. CreateModel instantiates every prefab for the model
 * index as a child and registers them with the LODGroupInitializer. It then spins children ending
 * in PP1 and attaches a bomb effect on the matching model parents. RemoveModel deletes those
 * clones, so Recreate runs removal first and creation second. DropBomb later moves a detached
 * object under the scene root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx.Triggers;
using Unity.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UniRx;

namespace Marine.Battle
{
    public class BattleAirplaneObject : MonoBehaviour
    {
        public void Recreate(int modelIndex)
        {
            RemoveModel();
            CreateModel(modelIndex);
        }

        private void CreateModel(int modelIndex)
        {
            // The indexer throws KeyNotFoundException if BattleAssetBundleLoader has not loaded
            // this model index first.
            var prefabs = BattleAssetBundleLoader.Instance.AirplaneAirPrefabsDictionary[modelIndex];
            var lodGroupInitializer = GetComponent<LODGroupInitializer>();
            var transformList = new List<Transform>();
            foreach (var prefab in prefabs)
            {
                var inst = Instantiate(prefab.transform, transform, false);
                inst.localPosition = Vector3.zero;
                inst.localRotation = Quaternion.identity;
                transformList.Add(inst);
            }

            lodGroupInitializer.RegisterTransforms(transformList.ToArray());

            // Only children whose names contain _gaoff are set up here, and any whose name also
            // contains "low" are excluded.
            var goModelParentGO = this.gameObject.Children().Where(x => x.name.Contains("_gaoff") && !x.name.Contains("low"));
            foreach (var goParentOne in goModelParentGO)
            {
                foreach (var pp1GO in goParentOne.Children().Where(x => x.name.EndsWith("PP1")))
                {
                    // Rotates about local z at 60 * 2 = 120 degrees per second, scaled by frame
                    // time.
                    pp1GO.UpdateAsObservable().Subscribe(_ => { pp1GO.transform.Rotate(0, 0, 60 * Time.deltaTime * 2); });
                }

                var bomGO = goParentOne.Descendants().FirstOrDefault(x => x.name.Equals("bom_Null"));

                if (bomGO != null)
                {
                    var instance = Object.Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.AirplaneBombPrefab, bomGO.transform, false);
                    instance.localPosition = new Vector3(0, -0.003f, 0);
                }
            }
        }

        public void RemoveModel()
        {
            // Instantiate appends "(Clone)" to names, so this removes what CreateModel added and
            // leaves the other children in place.
            gameObject.Children().Where(x => x.name.EndsWith("(Clone)")).Destroy();
        }

        public void DropBomb()
        {
            var parentGo = GetRoot();
            var goModelParentGO = this.gameObject.Children().Where(x => x.name.Contains("_gaoff") && !x.name.Contains("low"));
            foreach (var goParentOne in goModelParentGO)
            {
                // Only a direct child ending in PJ_2 is used, and the detached object is that
                // child's first grandchild. If any link in that chain is missing, nothing happens
                // for that model.
                var bomGO = goParentOne.Children().FirstOrDefault(x => x.name.EndsWith("PJ_2"));
                if (bomGO != null)
                {
                    var goChildren = bomGO.Children().FirstOrDefault();
                    if (goChildren != null)
                    {
                        var effGO = goChildren.Children().FirstOrDefault();
                        if (effGO != null)
                        {
                            var effGOTransform = effGO.transform;
                            var pos = effGOTransform.position;
                            effGOTransform.SetParent(parentGo.transform);
                            effGOTransform.position = pos;
                            bomGO.transform.DORotate(new Vector3(-131, 0, 0), 0.25f);
                            Destroy(effGO);
                        }
                    }
                }
            }
        }

        public GameObject GetRoot()
        {
            // Climbs parents until one is null; an object with no parent returns its own
            // GameObject.
            var current = transform;
            while (true)
            {
                var parent = current.parent;

                if (parent == null)
                {
                    break;
                }

                current = parent;
            }

            return current.gameObject;
        }
    }
}
