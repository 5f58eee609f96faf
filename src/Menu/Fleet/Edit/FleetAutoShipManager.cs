/*
 * Scene controller for the automatic ship screen. It reports its awake step as finished at once,
 * has the presenter build the UI during initialization before it signals completion, and passes
 * the load, animation and foreground events on to the presenter. The presenter hooks run before
 * the base animation handlers and after the base foreground handler.
 */
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 自動編成艦画面
    /// </summary>
    public class FleetAutoShipManager : MenuSceneBase
    {
        [SerializeField]
        private FleetAutoShipPresenter autoFleetPresenter;

        public override string SceneName
        {
            get
            {
                return "FleetAutoShip";
            }
        }

        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Nothing is loaded at awake, so completion is signalled immediately.
            loadCompletedEvent.Invoke();
        }

        /// <summary>
        /// シーンが初期化される際の処理
        /// 子クラスを使う場合はこの関数が呼ばれます
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // The presenter builds its UI before loadCompletedEvent is invoked, so everything
            // exists by the time OnLoadCompleted runs.
            autoFleetPresenter.OnInitialize();
            loadCompletedEvent.Invoke();
        }

        /// <summary>
        /// ロードが完了した際の登録処理関数
        /// </summary> 
        protected override void OnLoadCompleted()
        {
            autoFleetPresenter.OnLoadCompleted();
        }

        /// <summary>
        /// アニメーションが開始する際の処理
        /// </summary>
        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            // The graphs start animating before the base class handles the completion callback.
            autoFleetPresenter.StartAnimation();
            base.OnStartAnimation(completedEvent);
        }

        /// <summary>
        /// アニメーションが終了する際の処理
        /// </summary>
        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            autoFleetPresenter.EndAnimation();
            base.OnEndAnimation(completedEvent);
        }

        /// <summary>
        /// フォアグラウンド時の処理関数
        /// </summary>
        public override void OnForeground()
        {
            base.OnForeground();
            // Runs after the base foreground handling, so the graphs are refreshed last.
            autoFleetPresenter.OnForeground();
        }

        /// <summary>
        /// ヘッダーの表示変更処理
        /// </summary>
        protected override void OnChangeHeader()
        {
            // Uses the FleetShipEdit header text as the title.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetShipEdit), false);
        }
    }
}
