/*
 * Scene entry for the crew select screen. Each lifecycle hook of the menu scene base forwards to
 * the crew select presenter. The awake and initialize steps report completion right after the
 * presenter's call returns.
 */
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Select
{
    public class FleetCrewSelectManager : MenuSceneBase
    {
        [UnityEngine.SerializeField]
        private FleetCrewSelectPresenter crewSelectPresenter;

        public override string SceneName
        {
            get
            {
                return "FleetCrewSelect";
            }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            this.crewSelectPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            this.crewSelectPresenter.OnInitialize();
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            this.crewSelectPresenter.OnLoadCompleted();
        }

        public override void OnForeground()
        {
            base.OnForeground();
            this.crewSelectPresenter.OnForeground();
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            // The presenter's right panel starts animating before the base handler receives the
            // completion callback; ending follows the same order.
            this.crewSelectPresenter.StartAnimation();
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            this.crewSelectPresenter.EndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            // The header reuses the ship edit title rather than a title of its own.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetShipEdit));
        }
    }
}
