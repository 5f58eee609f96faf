/*
 * Scene entry for daily stage selection: it initializes the presenter and reports loading as done
 * at once, passes load completion on to the presenter, and sets the header title.
 */
using VELBEVEX.Text;
using Marine.Menu.Sally;
using Marine.Menu.Stage.Sea;
using UnityEngine;

namespace Marine.Menu.Daily
{
    public class DailyStageSelectManager : MenuSceneBase
    {
        [SerializeField] private DailyStageSelectPresenter stageSelectPresenter = null;

        public override string SceneName
        {
            // Matches the scene name that DailyModelManager.LoadStart passes after a successful
            // load.
            get { return "DailyStageSelect"; }
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            stageSelectPresenter.Initialize();
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            stageSelectPresenter.OnLoadCompleted();
        }

        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SelectStage), false);
        }
    }
}
