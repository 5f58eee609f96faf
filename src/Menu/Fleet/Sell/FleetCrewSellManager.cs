/*
 * Scene controller for the FleetCrewSell scene; each lifecycle hook forwards to
 * FleetCrewSellPresenter. Awake and initialize report completion as soon as the presenter's call
 * returns, the animation hooks keep the base behaviour, and the header shows the text TextManager
 * returns for HeaderTitle.FleetCrewSell.
 */
namespace Marine.Menu.Fleet.Sell
{
    using UnityEngine;
    using VELBEVEX.Text;

    public class FleetCrewSellManager : MenuSceneBase
    {
        [SerializeField] FleetCrewSellPresenter crewSellPresenter;

        public override string SceneName
        {
            get { return "FleetCrewSell"; }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            crewSellPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            crewSellPresenter.OnInitialize();
            loadCompletedEvent();
        }

        protected override void OnLoadCompleted()
        {
            crewSellPresenter.OnLoadCompleted();
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetCrewSell), false);
        }
    }
}
