/*
 * Drives a group of battle airplane models that sit on a fixed array of bases. It scales the whole
 * group, asks each base's BattleAirplaneObject to rebuild or remove its model, spawns explosion
 * effects for crashed planes and plays the turn animation. Each base in baseTrArray must hold a
 * BattleAirplaneObject among its children, because every method calls into it without a null
 * check.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using Unity.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Marine.Battle
{
    public class BattleAirplaneController : MonoBehaviour
    {
        #region Field Inspector

        [SerializeField, Header("航空機モデルを配置する土台グループ")]
        Transform baseGroupTr;

        [SerializeField, Header("航空機モデルを配置する土台配列")]
        Transform[] baseTrArray;


        [SerializeField] Animator animator;

        [SerializeField, Header("ダミーのオブジェクト（開始時の消去する）")]
        GameObject dummyPlaneGO;

        [SerializeField, Header("エフェクトプレハブ")]
        BattleEffectScriptableObject effectPrefabs;

        #endregion

        #region 生成消滅

        private void Start()
        {
            Destroy(dummyPlaneGO);
        }

        /// <summary>
        /// Only the first base gets a new model; the others are left as they are.
        /// </summary>
        public void CreateOneModel(int airplaneModelIndex, float scale = 1)
        {
            baseGroupTr.localScale = new Vector3(scale, scale, scale);
            var airplaneObject = baseTrArray[0].GetComponentInChildren<BattleAirplaneObject>();
            airplaneObject.Recreate(airplaneModelIndex);
        }

        /// <summary>
        /// Bases are filled from index 0, and a count above the number of bases is clipped, so
        /// count 3 with two bases rebuilds two.
        /// </summary>
        public void CreateModels(int airplaneModelIndex, int count = 2, float scale = 1)
        {
            baseGroupTr.localScale = new Vector3(scale, scale, scale);
            for (var i = 0; i < count; i++)
            {
                if (i < baseTrArray.Length)
                {
                    var airplaneObject = baseTrArray[i].GetComponentInChildren<BattleAirplaneObject>();
                    airplaneObject.Recreate(airplaneModelIndex);
                }
            }
        }

        public void Crash(int crashCount)
        {
            for (var i = 0; i < crashCount; i++)
            {
                if (i < baseTrArray.Length)
                {
                    var airplaneObject = baseTrArray[i].GetComponentInChildren<BattleAirplaneObject>();
                    airplaneObject.RemoveModel();
                    // The explosion is created without a parent and placed at the base's world
                    // position, so it stays where it is if the group moves.
                    Transform bombPs = Instantiate(effectPrefabs.BombParticlePrefab);
                    bombPs.position = baseTrArray[i].position;
                }
            }
        }

        #endregion

        #region 旋回

        public void TurnUpward(Action onCompleted = null)
        {
            animator.Play("Upward");
            if (onCompleted != null)
                animator.EndAsObservable().Subscribe(_ => onCompleted());
        }

        #endregion
    }
}
