/*
 * Animator extensions that turn per-frame polling of the current state on one layer into UniRx
 * observables. Each stream is driven by the animator's UpdateAsObservable, waits until the
 * animator is initialized, and ends once it is no longer active and enabled.
 * PlayProgressAsObservable and PlayAsObservable start a state with Play, while EndAsObservable and
 * WaitAsObservable only watch it. The callback helpers subscribe to EndAsObservable and act on its
 * single notification.
 */
using System;
using System.Linq;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class AnimatorExtension
    {
        public static IObservable<float> PlayProgressAsObservable(this Animator animator, string stateName, int layer = 0)
        {
            animator.Play(stateName, layer);

            // Normalized time is emitted only on frames when the named state is current, and the
            // stream completes at the first value above 1. For readings 0.2, 0.6 and 1.03, it
            // emits 0.2 and 0.6, then completes.
            return animator.UpdateAsObservable()
                .SkipWhile(_ => !animator.isInitialized)
                .TakeWhile(_ => animator.isActiveAndEnabled)
                .Where(info => animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName))
                .Select(_ => animator.GetCurrentAnimatorStateInfo(layer).normalizedTime)
                .TakeWhile(time => time <= 1.0f);
        }

        public static IObservable<AnimatorStateInfo> PlayAsObservable(this Animator animator, string stateName, int layer = 0)
        {
            animator.Play(stateName, layer);
            return EndAsObservable(animator, stateName, layer);
        }

        public static IObservable<AnimatorStateInfo> EndAsObservable(this Animator animator, string stateName = null, int layer = 0)
        {
            // With no state name, the first frame on which whatever state is current reaches
            // normalizedTime 1 or more is emitted once.
            if (string.IsNullOrEmpty(stateName))
                return animator.UpdateAsObservable()
                    .SkipWhile(_ => !animator.isInitialized)
                    .TakeWhile(_ => animator.isActiveAndEnabled)
                    .Select(_ => animator.GetCurrentAnimatorStateInfo(layer))
                    .Where(info => info.normalizedTime >= 1.0f)
                    .Take(1);

            // Frames are skipped until the named state becomes current. After that, one
            // notification fires when the state finishes or when another state has replaced it.
            return animator.UpdateAsObservable()
                .SkipWhile(_ => !animator.isInitialized)
                .SkipWhile(_ => !animator.GetCurrentAnimatorStateInfo(layer).IsName(stateName))
                .TakeWhile(_ => animator.isActiveAndEnabled)
                .Select(_ => animator.GetCurrentAnimatorStateInfo(layer))
                .Where(info => (info.IsName(stateName) && info.normalizedTime >= 1.0f) || !info.IsName(stateName))
                .Take(1);
        }

        /// <summary>
        /// 指定アニメーションに切り替わった時点で通知
        /// </summary>
        public static IObservable<AnimatorStateInfo> WaitAsObservable(this Animator animator, string stateName, int layer = 0)
        {
            return animator.UpdateAsObservable()
                .SkipWhile(_ => !animator.isInitialized)
                .TakeWhile(_ => animator.isActiveAndEnabled)
                .Select(_ => animator.GetCurrentAnimatorStateInfo(layer))
                .Where(info => info.IsName(stateName))
                .Take(1);
        }

        [Obsolete("`Animator.WaitForAction' is obsolete: `Please use WaitAsObservable'")]
        public static void WaitForAction(this Animator animator, Action CompletedEvent)
        {
            animator.EndAsObservable().Subscribe(info =>
            {
                CompletedEvent();
            });
        }

        [Obsolete("`Animator.WaitForAction' is obsolete: `Please use WaitAsObservable'")]
        public static void WaitForAction(this Animator animator, string stateName, Action CompletedEvent)
        {
            animator.EndAsObservable(stateName).Subscribe(info =>
            {
                CompletedEvent();
            });
        }

        public static void DestroyWhenFinished(this Animator animator, string stateName = null)
        {
            // This destroys the whole GameObject, not only the Animator, when the end notification
            // arrives.
            animator.EndAsObservable(stateName).Subscribe(info =>
            {
                UnityEngine.Object.Destroy(animator.gameObject);
            });
        }
    }
}
