/*
 * Scene entry for the parts select screen. It forwards each lifecycle step of the menu scene base
 * to the parts select presenter. The awake and initialize steps are signalled as complete right
 * after the presenter's call returns.
 */
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Select
{
    public class FleetPartsSelectManager : MenuSceneBase
    {
        [UnityEngine.SerializeField]
        private FleetPartsSelectPresenter partsSelectPresenter;

        public override string SceneName
        {
            get
            {
                return "FleetPartsSelect";
            }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            this.partsSelectPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            this.partsSelectPresenter.OnInitialize();
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            this.partsSelectPresenter.OnLoadCompleted();
        }

        public override void OnForeground()
        {
            base.OnForeground();
            this.partsSelectPresenter.OnForeground();
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            // The presenter animates first, then the base handler gets the completion callback;
            // ending follows the same order.
            this.partsSelectPresenter.StartAnimation();
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            this.partsSelectPresenter.EndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            // The header uses the ship edit title, the same as the crew select scene.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetShipEdit));
        }
    }
}
