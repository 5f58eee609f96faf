/*
 * Menu scene for the ship collection detail. Awake completes at once, and initialization is handed
 * to the presenter, which reports completion after wiring its pages. Start and end animations go
 * to the presenter before the base class handling runs.
 */
using UnityEngine;

namespace Marine.Menu.Collection.ShipDetail
{
    /// <summary>
    /// 船図鑑詳細
    /// </summary>
    public class CollectionShipDetailManager : MenuSceneBase
    {
        [SerializeField]
        private CollectionShipDetailPresenter bookPresenter = null;

        /// <summary>
        /// SceneName
        /// </summary>
        public override string SceneName
        {
            get
            {
                return "CollectionShipDetail";
            }
        }

        /// <summary>
        /// 初期化 次のシーン廃棄前
        /// </summary>
        /// <param name="loadCompletedEvent">完了イベント</param>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            loadCompletedEvent();
        }

        /// <summary>
        /// シーンの初期化
        /// </summary>
        /// <param name="loadCompletedEvent">ローディング完了イベント</param>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // loadCompletedEvent is passed along, so the scene is not reported ready until the
            // presenter finishes OnInitialize.
            bookPresenter.OnInitialize(loadCompletedEvent);
        }

        protected override void OnStartAnimation(CompletedDelegate completedEvent)
        {
            bookPresenter.StartAnimation();
            
            base.OnStartAnimation(completedEvent);
        }

        protected override void OnEndAnimation(CompletedDelegate completedEvent)
        {
            bookPresenter.EndAnimation();

            base.OnEndAnimation(completedEvent);
        }
    }
}
