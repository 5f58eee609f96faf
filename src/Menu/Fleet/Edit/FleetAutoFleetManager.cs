/*
 * Runs the auto fleet scene by passing each scene lifecycle step to FleetAutoFleetPresenter. The
 * awake step completes at once. The initialize step first initializes the presenter, then reports
 * that loading is done. For animation and foreground, the presenter is called before the base
 * class. The header shows the fleet edit title.
 */
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Edit
{
	public class FleetAutoFleetManager : MenuSceneBase
	{
		[SerializeField] private FleetAutoFleetPresenter autoFleetPresenter;		// 自動編成のプレゼンター


		// シーン名
		public override string SceneName {
			get {
				return "FleetAutoFleet";
			}
		}

		// 初期化前
		protected override void OnAwake( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			// 初期化後
			loadCompletedEvent();
		}

		//初期化
		protected override void OnInitialize( CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent )
		{
			autoFleetPresenter.OnInitialize();
			// 初期化後
			loadCompletedEvent();
		}

		//初期化後
		protected override void OnLoadCompleted()
		{
			autoFleetPresenter.OnLoadCompleted();
		}

		//　シーンオープン時アニメーション開始
		protected override void OnStartAnimation( CompletedDelegate completedEvent )
		{
			autoFleetPresenter.StartAnimation();
			base.OnStartAnimation( completedEvent );
		}

		// シーンクローズ時アニメーション終了
		protected override void OnEndAnimation( CompletedDelegate completedEvent )
		{
			autoFleetPresenter.EndAnimation();
			base.OnEndAnimation( completedEvent );
		}

		// フォアグラウンド時
		public override void OnForeground()
		{
			autoFleetPresenter.OnForeground();
			base.OnForeground();
		}

		//ヘッダー変更
		protected override void OnChangeHeader()
		{
			MenuCommon.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.FleetEdit), false);
		}
	}
}
