/*
 * Connects cutscene playback to the rest of the battle. Each private method forwards to one public
 * delegate field, which other code must assign before that method runs, because calling Invoke on
 * an unassigned field throws NullReferenceException. Only camera control is handled here. Start
 * subscribes to cameraTr's LateUpdate so the camera turns toward aimTr on every frame that aimTr
 * is set, and SetAim and ClearAim switch that tracking on and off. ShakeCamera shakes Camera.main
 * through DOTween, and the sailing-sound pair calls the BattleSoundEffectManager singleton.
 */
using VELBEVEX;
using System;

using DG.Tweening;

using UniRx;
using UniRx.Triggers;

using UnityEngine;

namespace Marine.Battle.CameraWork
{
    /// <summary>
    /// カットシーンのカメラワークを制御するコンポーネント
    /// </summary>
    public class BattleCutSceneCameraAnimatorController : MonoBehaviour
    {
        #region field
        [SerializeField]
        private Transform cameraTr;

        [SerializeField]
        private Transform aimTr;

        // バトル内SE
        private AudioSource sailingSound;
        private AudioSource underwaterSound;
        private AudioSource torpedoProm1Sound;
        private AudioSource torpedoProm2Sound;
        private AudioSource propellerSingleSound;
        private AudioSource propellerFormSound;
        private AudioSource bombFireSound;
        private AudioSource bombFallSound;

        #endregion

        #region delegate

        /// <summary>
        /// Receives true from RotateCannon to start the turret turning and false from
        /// RotateCannonReverse to stop it.
        /// </summary>
        public Action<bool> rotateCannonAction;

        /// <summary>
        /// Uses the same true/false start-stop convention as rotateCannonAction, driven by
        /// RotateTorpedoMount and RotateTorpedoMountReverse.
        /// </summary>
        public Action<bool> rotateTorpedoMountAction;

        public Action rotateAntiAirGunAction;

        public Action shootCannonAction;

        public Action shootTorpedoDDAction;

        public Action<int> shootTorpedoSUM01DDAction;

        public Action openTorpedoLidSSAction;

        public Action shootTorpedoSSAction;

        public Action<int> shootTorpedoSUM01SSAction;

        public Action shootAntiAirGunAction;

        public Action showCrewAction;

        public Action hideCrewAction;

        public Action damagedByBombAction;

        public Action sinkByCannonAction;

        public Action sinkByTorpedoAction;

        public Action<int> airplaneCrashAction;

        /// <summary>
        /// The first argument is the effect slot, 0 to 4 for GenerateEffect1 to GenerateEffect5,
        /// and the second is the number passed in unchanged.
        /// </summary>
        public Action<int,int> generateEffectAction;

        /// <summary>
        /// Takes the same slot index as generateEffectAction, so DestroyEffect3 sends slot 2,
        /// matching GenerateEffect3.
        /// </summary>
        public Action<int> destroyEffectAction;

        public Action<int> dropBombAction;
        #endregion

        #region method
        /// <summary>
        /// Initialization
        /// </summary>
        private void Start()
        {
            // カメラがaimを見るように制御
            this.cameraTr.LateUpdateAsObservable()
                .Where(x => this.aimTr != null)
                .Subscribe(x =>
            {
                // This runs in LateUpdate, after every Update has moved objects, so the camera
                // faces where the aim sits at the end of the frame. The Where filter skips frames
                // where aimTr is null, which leaves the camera at its last rotation.
                this.cameraTr.LookAt(this.aimTr);
            }); 
        }

        /// <summary>
        /// Replaces the tracked target. Tracking picks it up on the next LateUpdate without
        /// resubscribing, because the filter reads aimTr every frame.
        /// </summary>
        public void SetAim(Transform aimTr)
        {
            this.aimTr = aimTr;
        }

        /// <summary>
        /// Stops tracking without moving the camera, because the LateUpdate filter drops every
        /// frame while aimTr is null.
        /// </summary>
        public void ClearAim()
        {
            this.aimTr = null;
        }

        /// <summary>
        /// 砲塔回転開始
        /// </summary>
        private void RotateCannon()
        {
            this.rotateCannonAction.Invoke(true);
        }

        /// <summary>
        /// 砲塔回転停止
        /// </summary>
        private void RotateCannonReverse()
        {
            this.rotateCannonAction.Invoke(false);
        }

        /// <summary>
        /// 魚雷発射管回転開始
        /// </summary>
        private void RotateTorpedoMount()
        {
            this.rotateTorpedoMountAction.Invoke(true);
        }

        /// <summary>
        /// 魚雷発射管回転停止
        /// </summary>
        private void RotateTorpedoMountReverse()
        {
            this.rotateTorpedoMountAction.Invoke(false);
        }

        /// <summary>
        /// 高射砲回転開始
        /// </summary>
        private void RotateAntiAirGun()
        {
            this.rotateAntiAirGunAction.Invoke();
        }

        /// <summary>
        /// 砲撃
        /// </summary>
        private void ShootCannon()
        {
            this.shootCannonAction.Invoke();
        }

        /// <summary>
        /// 魚雷発射(水雷戦隊攻撃用)
        /// </summary>
        private void ShootTorpedoDD()
        {
            this.shootTorpedoDDAction.Invoke();
        }

        /// <summary>
        /// 魚雷発射(水雷戦隊個別攻撃用)
        /// </summary>
        private void ShootTorpedoSUM01DD(int index)
        {
            // Passes index through unchanged to shootTorpedoSUM01DDAction, and the assigned
            // handler decides its meaning.
            this.shootTorpedoSUM01DDAction.Invoke(index);
        }

        /// <summary>
        /// 魚雷ふた開放(潜水艦攻撃用)
        /// </summary>
        private void OpenTorpedoLidSS()
        {
            this.openTorpedoLidSSAction.Invoke();
        }

        /// <summary>
        /// 魚雷発射(潜水艦攻撃用)
        /// </summary>
        private void ShootTorpedoSS()
        {
            this.shootTorpedoSSAction.Invoke();
        }

        /// <summary>
        /// 魚雷発射(潜水艦強襲用)
        /// </summary>
        private void ShootTorpedoSUM01SS(int index)
        {
            this.shootTorpedoSUM01SSAction.Invoke(index);
        }

        /// <summary>
        /// 高射砲発射
        /// </summary>
        private void ShootAntiAirGun()
        {
            this.shootAntiAirGunAction.Invoke();
        }

        /// <summary>
        /// クルー開放
        /// </summary>
        private void ShowCrew()
        {
            this.showCrewAction.Invoke();
        }

        /// <summary>
        /// クルー閉鎖
        /// </summary>
        private void HideCrew()
        {
            this.hideCrewAction.Invoke();
        }

        /// <summary>
        /// 砲撃被撃沈
        /// </summary>
        private void SinkByCannon()
        {
            this.sinkByCannonAction.Invoke();
        }

        /// <summary>
        /// 被爆弾ダメージ
        /// </summary>
        private void DamagedByBomb()
        {
            this.damagedByBombAction.Invoke();
        }

        /// <summary>
        /// 雷撃被撃沈
        /// </summary>
        private void SinkByTorpedo()
        {
            this.sinkByTorpedoAction.Invoke();
        }

        /// <summary>
        /// 飛行機クラッシュ
        /// </summary>
        private void AirplaneCrash(int number)
        {
            this.airplaneCrashAction.Invoke(number);
        }

        /// <summary>
        /// カメラ波紋
        /// </summary>
        private void ShakeCamera(float duration)
        {
            // Kills any running tween on Camera.main first, so a new shake restarts instead of
            // stacking on one in progress. A killed shake does not run its OnComplete, so only the
            // last shake resets the rotation.
            Camera.main.DOKill();
            // Shakes the rotation for the given seconds with strength 4, vibrato 10 and randomness
            // 90, then sets the local rotation to zero rather than back to what it was before the
            // shake.
            Camera.main.DOShakeRotation(duration, 4, 10, 90f).OnComplete(() =>
            {
                Camera.main.transform.localEulerAngles = Vector3.zero;
            });
        }

        /// <summary>
        /// エフェクト1
        /// </summary>
        private void GenerateEffect1(int number)
        {
            // The slot index is one lower than the method's number, so GenerateEffect1(5) calls
            // generateEffectAction(0, 5).
            this.generateEffectAction.Invoke(0, number);
        }

        /// <summary>
        /// エフェクト1
        /// </summary>
        private void DestroyEffect1()
        {
            this.destroyEffectAction.Invoke(0);
        }

        /// <summary>
        /// エフェクト2
        /// </summary>
        private void GenerateEffect2(int number)
        {
            this.generateEffectAction.Invoke(1, number);
        }

        /// <summary>
        /// エフェクト2
        /// </summary>
        private void DestroyEffect2()
        {
            this.destroyEffectAction.Invoke(1);
        }

        /// <summary>
        /// エフェクト3
        /// </summary>
        private void GenerateEffect3(int number)
        {
            this.generateEffectAction.Invoke(2, number);
        }

        /// <summary>
        /// エフェクト3
        /// </summary>
        private void DestroyEffect3()
        {
            this.destroyEffectAction.Invoke(2);
        }

        /// <summary>
        /// エフェクト4
        /// </summary>
        private void GenerateEffect4(int number)
        {
            this.generateEffectAction.Invoke(3, number);
        }

        /// <summary>
        /// エフェクト4
        /// </summary>
        private void DestroyEffect4()
        {
            this.destroyEffectAction.Invoke(3);
        }

        /// <summary>
        /// エフェクト5
        /// </summary>
        private void GenerateEffect5(int number)
        {
            this.generateEffectAction.Invoke(4, number);
        }

        /// <summary>
        /// エフェクト5
        /// </summary>
        private void DestroyEffect5()
        {
            this.destroyEffectAction.Invoke(4);
        }

        /// <summary>
        /// 水しぶきを出す
        /// </summary>
        private void DropBomb(int number)
        {
            // Only forwards number to dropBombAction, and what the number selects is decided by
            // the assigned handler.
            this.dropBombAction.Invoke(number);
        }

        /// <summary>
        /// 疾駆中の音を鳴らす
        /// </summary>
        private void PlaySailingSound()
        {
            // Sound goes through the BattleSoundEffectManager singleton, not through the
            // AudioSource fields declared above.
            BattleSoundEffectManager.Instance.PlaySailingSound();
        }

        /// <summary>
        /// 疾駆中の音を止める
        /// </summary>
        private void StopSailingSound()
        {
            BattleSoundEffectManager.Instance.StopSailingSound();
        }
        #endregion
    }
}
