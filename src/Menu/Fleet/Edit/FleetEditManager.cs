/*
 * Scene controller for the fleet edit screen: it runs the presenter's awake step, may preselect a
 * fleet, initializes the presenter and then signals completion. When the previous scene was
 * SallyConfirm or PvPConfirm, the fleet index stored in SallyModelManager is selected before the
 * presenter initializes.
 */
using UnityEngine;
using VELBEVEX.Text;
using Marine.Menu.Sally;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 艦隊一覧 艦隊編成 画面
    /// </summary>
    public class FleetEditManager : MenuSceneBase
    {
        [SerializeField]
        private FleetEditPresenter fleetEditPresenter;

        /// <summary>シーン名</summary>
        public override string SceneName
        {
            get
            {
                return "FleetEdit";
            }
        }

        /// <summary>
        /// 作成時に呼ばれる処理
        /// </summary>
        protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // The presenter's own awake step runs before completion is reported.
            fleetEditPresenter.OnAwake();
            loadCompletedEvent();
        }

        /// <summary>
        /// シーンが初期化される際の処理
        /// 子クラスを使う場合はこの関数が呼ばれます
        /// </summary>
        protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
        {
            // Both checks compare the previous scene's name; any other predecessor, or none,
            // leaves the presenter's selection as it is.
            if (MenuManager.PreviousMenu != null)
            {
                if (MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == "SallyConfirm")
                {
                    // Set before fleetEditPresenter.OnInitialize below, so the stored
                    // CurrentFleetIndex is already selected when that runs.
                    fleetEditPresenter.SetSelectedNo(SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex);
                }

                if (MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == "PvPConfirm")
                {
                    fleetEditPresenter.SetSelectedNo(SingletonClass<SallyModelManager>.Instance.CurrentFleetIndex);
                }
            }

            fleetEditPresenter.OnInitialize();
            // Completion is reported only after the presenter has initialized.
            loadCompletedEvent();
        }

        /// <summary>
        /// ロードが完了した際の登録処理関数
        /// </summary> 
        protected override void OnLoadCompleted()
        {
            fleetEditPresenter.OnLoadCompleted();
        }

        /// <summary>
        /// ページヘッダーの表示変更処理
        /// </summary>
        protected override void OnChangeHeader()
        {
            // Uses the FleetEdit header text as the title.
            SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetEdit), false);
        }
    }
}
