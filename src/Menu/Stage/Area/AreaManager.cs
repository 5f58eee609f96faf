/*
 * Scene controller for the "StageArea" screen. It reports load completion, and passes the sea's
 * selected difficulty and selected area from WorldModel to AreaPresenter. It also forwards load
 * and background events, and clears WorldModel's last stage record when the scene goes to the
 * background.
 */
namespace Marine.Menu.Stage.Area
{
    using VELBEVEX.Network;
    using Marine.Menu.Sally;
    using Marine.Menu.Stage.World;
    using UnityEngine;

    /// <summary>
    /// エリア画面を管理
    /// </summary>
    public class AreaManager : MenuSceneBase
    {
        /// <summary>
        /// AreaPresenter
        /// </summary>
        [SerializeField]
        private AreaPresenter areaPresenter;

        /// <summary>
        /// 名前
        /// </summary>
        public override string SceneName => "StageArea";

        /// <summary>
        /// Loadが終わった際のイベントです
        /// </summary>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Load completion is signalled only when the world data is already loaded; otherwise
            // this method never calls loadCompletedEvent. Sally info is released before the signal
            // is sent.
            if (WorldModel.Instance.IsLoaded)
            {
                SallyModelManager.Instance.ReleaseSallyInfo();
                loadCompletedEvent();
            }
        }

        /// <summary>
        /// 各オブジェクトのInitializeが終わった際のイベントです
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            var seaModel = WorldModel.Instance.DecisionSeaModel;
            var difficultyModel = seaModel.SelectedDifficultyModel;

            // loadCompletedEvent is wrapped in the presenter's callback, so the scene finishes
            // initialising only when the presenter has built its stage list and called its
            // completion.
            this.areaPresenter.Initialize(
                seaModel.SelectedDifficulty,
                difficultyModel.SelectedAreaModel,
                () => { loadCompletedEvent(); });
        }

        /// <summary>
        /// Loadが完了した際のイベントです
        /// </summary>
        protected override void OnLoadCompleted()
        {
            this.areaPresenter.OnLoadCompleted();
        }

        /// <summary>
        /// バックグラウンドへ移行した際のイベントです
        /// </summary>
        public override void OnBackground()
        {
            WorldModel.Instance.ClearLastStage();
            base.OnBackground();
        }

        /// <summary>
        /// シーン変更時の変更ヘッダー情報
        /// </summary>
        protected override void OnChangeHeader()
        {
            MenuCommon.Instance.Header.ChangeTitle(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.HeaderTitle.StageArea), false);
        }
    }
}
