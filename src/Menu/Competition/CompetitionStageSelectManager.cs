/*
 * Scene controller for competition stage select. Initialization builds the presenter from the
 * stages already held by CompetitionModelManager and reports completion at once; afterwards the
 * presenter registers its button handlers, and the header shows the stage select title.
 */
using UnityEngine;
using VELBEVEX;
using VELBEVEX.Text;

namespace Marine.Menu.Competition {

    public class CompetitionStageSelectManager : MenuSceneBase
    {
        [SerializeField]
        private CompetitionStageSelectPresenter stageSelectPresenter;

        public override string SceneName => "CompetitionStageSelect";
        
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
            MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SelectStage));
        }
    }
}
