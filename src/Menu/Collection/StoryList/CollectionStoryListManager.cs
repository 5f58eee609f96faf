/*
 * Scene controller for the story collection list, which delegates its work to a serialized
 * presenter. Awake reports completion immediately. Initialization hands the completion callback to
 * the presenter, so the scene counts as loaded only after the story list has been fetched and
 * built. The header title is switched to the story collection text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Collection.StoryList
{
    public class CollectionStoryListManager : MenuSceneBase
    {
        [SerializeField]
        private CollectionStoryListPresenter listPresenter;

        public override string SceneName
        {
            get { return "CollectionStoryList";}
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            listPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            listPresenter.OnInitialize(loadCompletedEvent);
        }

        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.CollectionStory), false);
        }

        protected override void OnLoadCompleted()
        {
        }
    }
}
