/*
 * Plays the remodel cut. On start it waits skipWaitTime, then the first tap calls OnNextScene. The
 * BGM fades out when the animation starts and fades back in when the cut is released.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Utility;
using UniRx;
using UniRx.Toolkit;
using UniRx.Triggers;
using VELBEVEX.Sound;

namespace Marine.Menu.Enhance.Anime
{
    /// <summary>
    /// 改装演出
    /// </summary>
    public class AnimeRemodeling : CutAnimeBase
    {
        /// <summary>
        /// Seconds before taps start being watched; taps made earlier are ignored, not queued.
        /// </summary>
        [SerializeField]
        float skipWaitTime;

        #region property

        /// <summary>
        /// シーン名
        /// </summary>
        public override string SceneName
        {
            get { return "AnimeRemodeling"; }
        }

        //戻り先のシーン名
        public override string ReturnSceneName
        {
            get { return "EnhanceShipSelect"; }
        }

        #endregion

        #region Lifecycle Function

        /// <summary>
        /// 開始
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            // 演出終了後OKタップで次画面へ
            this.DelayTime(skipWaitTime)
            .Subscribe(_ =>
            {
                // タッチしたら終わり
                this.UpdateAsObservable()
                    .Where(__ => Input.GetMouseButtonDown(0))
                    .Take(1)
                    .Subscribe(__ =>
                    {
                        // Take(1) means only the first tap after the wait leaves the scene.
                        OnNextScene();
                    });
            });

        }

        #endregion

        /// <summary>
        /// アニメーション開始時に呼ばれる
        /// </summary>
        /// <param name="completedEvent"></param>
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            // Super.
            base.OnStartAnimation(completedEvent);

            // ※開始時に呼び出すという条件から100％呼ばれるのが確定しているのでここで呼ぶ。
            // 無闇にOnInitializedで差し込むと不要で呼ばれる可能性もあるので注意。
            SoundManager.Instance.FadeOutBgm(1.0f);
        }

        protected override void OnRelease()
        {
            // Undoes the BGM fade-out made in OnStartAnimation.
            SoundManager.Instance.FadeInBgm(1.0f);
        }
    }
}
