/*
 * Registers a menu scene named StageStory that needs no loading. OnInitialize reports completion
 * at once and never calls the error delegate, and the start and end animations defer to the base
 * scene behavior.
 */
using UnityEngine;

namespace Marine.Menu.Stage.Story
{
    public class StoryPresenter : MenuSceneBase
    {
        [SerializeField]
        StoryView view;

        public override string SceneName
        {
            get { return "StageStory"; }
        }

        #region MenuSceneBase Methods

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            loadCompletedEvent();
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            base.OnEndAnimation(completedEvent);
        }
    
        /// <summary>
        /// 生成時に呼び出される
        /// </summary>
        protected override void OnStart()
        {

        }
        #endregion
    }
}
