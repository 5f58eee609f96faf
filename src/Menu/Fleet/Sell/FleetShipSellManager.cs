/*
 * Scene manager for the ship-selling screen that hands each lifecycle step to its presenter.
 * OnAwake and OnInitialize each run the matching presenter step and then report completion.
 * OnLoadCompleted passes the end of loading on. The header title is set to the ship-sell text, and
 * the animation hooks keep the base behaviour.
 */
using VELBEVEX.Text;
using UnityEngine;
using Marine.Menu.Fleet.Popup;
using UniRx;

namespace Marine.Menu.Fleet.Sell
{
	public class FleetShipSellManager : MenuSceneBase {
        // Presenter
        [SerializeField] private FleetShipSellPresenter shipSellPresenter;

        /// <summary>
        /// Name of the scene that this manager reports to its menu base class.
        /// </summary>
        public override string SceneName
        {
            get { return "FleetShipSell"; }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Completion is signalled right after the presenter's setup call returns.
            shipSellPresenter.OnAwake();

            // 完了通知
            loadCompletedEvent();
        }

        protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            shipSellPresenter.OnInitialize();

            // 完了通知
            loadCompletedEvent ();
        }

        protected override void OnLoadCompleted()
        {
            shipSellPresenter.OnLoadCompleted();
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
            // Sets the header to the ship-sell title text, passing false as the second argument.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(
                TextManager.Get(HeaderTitle.FleetShipSell), false);
        }
    }
}
