/*
 * Scene class for ship selection. Each lifecycle hook forwards to the ship-select presenter and
 * then reports completion right after that call returns. OnInitialize gives the presenter the
 * previous menu's scene name as its next scene before initializing it. Both animation hooks call
 * the presenter before the base scene's own step.
 */
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Fleet.Select
{
    public class FleetShipSelectManager : MenuSceneBase
    {
        [SerializeField]
        FleetShipSelectPresenter shipSelectPresenter;

        public override string SceneName
        {
            get { return "FleetShipSelect"; }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            shipSelectPresenter.OnAwake();
            loadCompletedEvent();
        }

        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            shipSelectPresenter.SetNextSceneName(MenuManager.PreviousMenu.SceneName);
            shipSelectPresenter.OnInitialize();       
            loadCompletedEvent();
        }
        protected override void OnLoadCompleted()
        {
            shipSelectPresenter.OnLoadCompleted();
        }

        public override void OnForeground()
        {
            base.OnForeground();
            shipSelectPresenter.OnForeground();
        }
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            shipSelectPresenter.StartAnimation();
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            shipSelectPresenter.EndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        protected override void OnChangeHeader()
        {
            // The header shows the fleet-edit title, with false passed through to ChangeTitle.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetEdit), false);
        }
    }
}
