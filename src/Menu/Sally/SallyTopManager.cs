/*
 * Runs the sally top menu scene. On initialize it fills the view's badges from the home model's
 * badge data, hooks each of the three buttons to a scene change, and then reports that loading is
 * done. Once loading completes, it waits the configured delay before enabling the buttons. The
 * story and tree buttons first ask their models to load, and those models pass back the scene name
 * to switch to; the event button switches to a fixed scene. At the end of the animation it hides
 * the view's effects before the base handling runs.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Menu.Sally
{
    public class SallyTopManager : MenuSceneBase
    {
        [SerializeField]
        private SallyTopView view;

        /// <summary>
        /// Seconds between load completion and the view's StartButton, which is the call that sets
        /// each button interactable.
        /// </summary>
        [SerializeField]
        [Header("ボタン開始までの時間（秒）")]
        private float startDelayTime;

        public override string SceneName
        {
            get
            {
                return "SallyTop";
            }
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent,
                                           SceneLoadErrorDelegate errorEvent)
        {
            this.view.Init(SingletonClass<Marine.Menu.Home.HomeModel>.Instance.SallyTopBadge);

            this.view.ToStoryButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                // The scene name comes from the world model's callback, not from this class, and
                // the switch uses the loading transition.
                SingletonClass<Menu.Stage.World.WorldModel>.Instance.LoadStart(sceneName => {
                    MenuManager.Instance.ChangeScene(sceneName, null, transitionType: TransitionType.Loading);
                });
            });

            this.view.ToTreeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                SingletonClass<Menu.Tree.TreeModel>.Instance.LoadData(sceneName => {
                    MenuManager.Instance.ChangeScene(sceneName, null, transitionType: TransitionType.Loading);
                });
            });

            this.view.ToEventButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                MenuManager.Instance.ChangeScene("EventSelect", null, transitionType: TransitionType.Loading);
            });

            // Called directly, after all three click subscriptions are in place.
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            // DelayTime is started per load completion, so each completion schedules one
            // StartButton call.
            this.DelayTime(this.startDelayTime).Subscribe(_ =>
            {
                this.view.StartButton();
            });
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            this.view.OnEndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SallyTop));
        }
    }
}
