/*
 * Drives the sally confirm menu scene through the MenuSceneBase steps, forwarding each to
 * SallyConfirmPresenter. Initialization reuses loaded sally info when it can. Otherwise it reloads
 * the info for the quest and stage selected in BattleModel before the presenter initializes.
 * OnProcessTutorial starts the tutorial at TutorialModel's current progress type.
 */
using UnityEngine;

namespace Marine.Menu.Sally.Confirm
{
    public class SallyConfirmManager : MenuSceneBase
    {
        [SerializeField]
        private SallyConfirmPresenter fleetPresenter = null;

        public override string SceneName
        { get { return "SallyConfirm"; } }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            fleetPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            int selectedQuestId = Battle.BattleModel.Instance.SelectedQuestId;
            int selectedStageId = Battle.BattleModel.Instance.SelectedStageId;

            // Sally info is reloaded when none is held or while the tutorial is unfinished, so
            // during the tutorial cached info is never reused.
            if (!SingletonClass<SallyModelManager>.Instance.HasSallyInfo || !GameManager.IsTutorialEnd)
            {
                SallyModelManager.Instance.Refresh();
                SallyModelManager.Instance.LoadSallyInfo
                    (selectedQuestId, selectedStageId,
                    () =>
                    {
                        fleetPresenter.OnInitialize();
                        loadCompletedEvent();
                    },
                    ex =>
                    {
                        // Errors whose level is not Others go straight to errorEvent. Level Others
                        // first shows a network error popup with the message, and errorEvent runs
                        // from its callback.
                        if (ex.ErrorLevel != VELBEVEX.Network.ErrorLevel.Others)
                        {
                            errorEvent();
                        }
                        else
                        {
                            PopupWindowManager.NetworkError(ex.Message, () => errorEvent());
                        }
                    }
                    );
            }
            else
            {
                fleetPresenter.OnInitialize();
                loadCompletedEvent();
            }
        }

        protected override void OnLoadCompleted()
        {
            fleetPresenter.OnLoadCompleted();
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.SallyConfirm), false);
        }

        protected override void OnProcessTutorial()
        {
            Tutorial.TutorialManager.Instance.StartTutorial(Tutorial.TutorialModel.Instance.CurrentProgressType);
        }
    }
}
