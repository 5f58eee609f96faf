/*
 * Animates a torpedo in two phases. GetDroppedBySUMSequence builds the short drop from a launch
 * tube, moving local Z and Y together. It also installs a per-frame check that spawns one splash
 * and an environment explosion when the torpedo first reaches world y 0 or below. MoveAsWorldSpace
 * or MoveAsLocalSpace then runs the straight run of moveDistance over moveDuration. Starting the
 * run sets isMoving, which lets the screw subscriptions from Start spin the screws, and the
 * GameObject is destroyed when the run ends.
 */
using System;
using DG.Tweening;
using Marine.Environment;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Battle
{
    public class BattleTorpedoController : MonoBehaviour
    {
        [SerializeField, Header("魚雷が進むときの加速")]
        AnimationCurve moveSpeedCurve;

        [SerializeField, Header("魚雷が進む距離")]
        float moveDistance = 40f;
        
        [SerializeField, Header("魚雷が動き始めてから目的地に着く時間")]
        float moveDuration = 10f;
        
        [SerializeField, Header("発射管から射出されたときの前方向の距離")]
        float moveZDistanceWhenDropped = 0.6f;
        
        [SerializeField, Header("発射管から射出されたときの前方向時間")]
        float moveZDurationWhenDropped = 1f;
        
        [SerializeField, Header("発射管から射出されたときの前方向の加速")]
        AnimationCurve moveZCurveWhenDropped;
        
        [SerializeField, Header("発射管から射出されたときのY方向の距離")]
        float moveYDistanceWhenDropped = -0.3f;
        
        [SerializeField, Header("発射管から射出されたときのY方向時間")]
        float moveYDurationWhenDropped = 0.75f;
        
        [SerializeField, Header("発射管から射出されたときのY方向の加速")]
        AnimationCurve moveYCurveWhenDropped;
        
        [SerializeField, Header("発射管から射出されたときの回転角度")]
        float rotationAngleWhenDropped = 20f;
        
        [SerializeField, Header("発射管から射出されたときの回転時間")]
        float rotationDurationWhenDropped = 0.5f;

        [SerializeField, Header("発射管から射出された時の回転加速")]
        AnimationCurve rotationCurveWhenDropped;

        [SerializeField, Header("着水した時の水しぶきプレハブ")]
        Transform waterPillarPrefab;

        [SerializeField, Header("泡のパーティクル")]
        Transform bubbleParticlePrefab;

        [SerializeField, Header("スクリュー")]
        Transform[] screwTrArray;
        
        /// <summary>
        /// Cached in Start; the splash check in GetDroppedBySUMSequence reads it every frame.
        /// </summary>
        Transform tr;

        /// <summary>
        /// False until a run starts; it gates the screw rotation.
        /// </summary>
        bool isMoving;

        /// <summary>
        /// Set once the splash has spawned. The Where filter then stops the per-frame check from
        /// acting again.
        /// </summary>
        bool isWaterPillerShown;

        // Use this for initialization
        void Start()
        {
            tr = transform;

            // Each screw turns 60 × 20 = 1200 degrees per second about its local Z, but only while
            // isMoving is true.
            foreach (var screwTr in screwTrArray)
            {
                screwTr.UpdateAsObservable()
                    .Where(x => isMoving)
                    .Subscribe(x =>
                    {
                        screwTr.Rotate(new Vector3(0, 0, 60f * Time.deltaTime * 20));
                    });
            }
        }

        /// <summary>
        /// 潜水艦の魚雷発射管のポーズを
        /// さくっと連結するための
        /// Sequenceを取得
        /// </summary>
        public Sequence GetDroppedBySUMSequence()
        {
            // The splash spawns at the torpedo's position, unparented, and the explosion is added
            // 1 unit above with the value 3.
            this.UpdateAsObservable()
                .Where(x => !isWaterPillerShown)
                .Subscribe(_ => 
                {
                    // Yが0を過ぎたくらいを持って水しぶきを表示
                    if (tr.position.y <= 0)
                    {
                        SingletonMonoBehaviour<EnvironmentManager>.Instance.AddExplosion(tr.position + Vector3.up, 3f);
                        var waterPillerTr = Instantiate(waterPillarPrefab);
                        waterPillerTr.position = tr.position;
                        isWaterPillerShown = true;
                    }
                });
            var seq = DOTween.Sequence();
            // DOLocalMoveZ and DOLocalMoveY tween to the absolute local values 0.6 and -0.3. Join
            // runs them in parallel, so with the defaults the sequence lasts 1 s, the longer of 1
            // and 0.75. It is returned without Play so the caller can compose it.
            seq
                .Append(transform.DOLocalMoveZ(moveZDistanceWhenDropped, moveZDurationWhenDropped).SetEase(moveZCurveWhenDropped))
                .Join(transform.DOLocalMoveY(moveYDistanceWhenDropped, moveYDurationWhenDropped).SetEase(moveYCurveWhenDropped));

            return seq;
        }

        /// <summary>
        /// 魚雷が進む動作
        /// </summary>
        public void MoveAsWorldSpace()
        {
            // The destination is fixed at call time. Example: at (0,0,0) facing +Z it is (0,0,40),
            // reached after 10 s along moveSpeedCurve.
            var destinationPosition = transform.position + transform.forward * moveDistance;
            var seq = DOTween.Sequence();
            seq.AppendCallback(() =>
            {
                isMoving = true;
                var bubbleParticleTr = Instantiate(bubbleParticlePrefab, transform, false);
                // Needs at least one screw in screwTrArray; the bubbles spawn at the first screw's
                // local position.
                bubbleParticleTr.localPosition = screwTrArray[0].localPosition;
            });
            seq.Append(transform
                .DOMove(destinationPosition, moveDuration)
                .SetEase(moveSpeedCurve));
            seq.AppendCallback(() => Destroy(gameObject));
            seq.Play();
        }


        public void MoveAsLocalSpace()
        {
            // Adds the world-space forward direction, times moveDistance, to the local position,
            // then tweens localPosition to that point.
            var destinationPosition = transform.localPosition + transform.forward * moveDistance;
            var seq = DOTween.Sequence();
            seq.AppendCallback(() =>
            {
                isMoving = true;
                var bubbleParticleTr = Instantiate(bubbleParticlePrefab, transform, false);
                bubbleParticleTr.localPosition = screwTrArray[0].localPosition;
            });
            seq.Append(transform
                .DOLocalMove(destinationPosition, moveDuration)
                .SetEase(moveSpeedCurve));
            seq.AppendCallback(() => Destroy(gameObject));
            seq.Play();
        }
    }
}
