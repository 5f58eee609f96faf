/*
 * Base for a menu scene that fires a timed set of animator triggers and waits for an end animation
 * state to finish. It then shows a touch target, and OnNextScene moves the player to the scene
 * named by ReturnSceneName. SkipCount gates the triggers: a delayed trigger fires only if
 * SkipCount is still 0 when its delay runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using System;

namespace Marine.Menu
{
    public abstract class CutAnimeBase : MenuSceneBase
    {
        [SerializeField]
        AnimeState[] animeStates;
        [SerializeField, Header("[終了アニメ定義]")]
        Animator endAnimator;
        [SerializeField]
        string endStateName;
        [SerializeField]
        float endDelayTime;
        [SerializeField]
        GameObject touchScreenObject;    //短縮用

        bool isAnimationEnd;

        public abstract string ReturnSceneName { get; }

        protected string EndStateName
        {
            set { endStateName = value; }
        }

        protected int SkipCount { get; set; }

        protected GameObject TouchScreenObject
        {
            get
            {
                return touchScreenObject;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            SkipCount = 0;
            
            if (touchScreenObject != null)
            {
                touchScreenObject.SetActive(false);
            }

            // When the end state finishes, SkipCount is raised to int.MaxValue so that any delayed
            // triggers still pending are suppressed, and the touch screen object is shown.
            PlayAnimation(() =>
            {
                SkipCount = int.MaxValue;
                if (touchScreenObject != null)
                {
                    touchScreenObject.SetActive(true);
                }
            });
        }

        protected virtual void PlayAnimation(Action completedEvent)
        {
            foreach (var animeState in animeStates)
            {
                // Each entry is scheduled independently with its own delay. The SkipCount check
                // happens when that delay elapses, not at scheduling time.
                this.DelayTime(animeState.delayTime).Subscribe(_ =>
                {
                    if (SkipCount == 0)
                    {
                        animeState.animator.SetTrigger(animeState.triggerName);
                    }
                });
            }

            endAnimator.EndAsObservable(endStateName).Subscribe(info =>
            {
                completedEvent();
            });
        }

        protected void OnNextScene()
        {
            // Guards against repeated calls so the scene change is requested only once.
            if (isAnimationEnd)
            {
                return;
            }

            MenuManager.Instance.ChangeScene(ReturnSceneName, null, null, false, TransitionType.Fade);
            isAnimationEnd = true;
        }

        /// <summary>
        /// An inspector-editable entry: after delayTime, the trigger named triggerName is set on
        /// animator.
        /// </summary>
        [Serializable]
        public struct AnimeState
        {
            public float delayTime;
            public Animator animator;
            public string triggerName;
        }
    }
}
