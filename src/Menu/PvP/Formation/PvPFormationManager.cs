/*
 * Scene manager for PvP formation: it prepares the formation presenter on awake, signals load
 * completion at once in both phases, and sets the header title.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.PvP.Formation
{
    public class PvPFormationManager : MenuSceneBase
    {
        public override string SceneName { get { return "PvPFormation"; } }

        [SerializeField]
        private PvPFormationPresenter formationPresenter;

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // The presenter is prepared before load completion is signalled.
            formationPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            formationPresenter.OnLoadCompleted();
        }

        protected override void OnChangeHeader()
        {
            // The header reuses the sally formation title.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.SallyFormation), false);
        }
    }
}
