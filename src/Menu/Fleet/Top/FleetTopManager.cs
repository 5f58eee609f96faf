namespace Marine.Menu.Fleet.Top
{
	using Marine.Menu.Enhance;
	using UnityEngine;
	using VELBEVEX.Text;
	
	/// <summary>
	/// 艦隊管理TOPシーン管理
	/// </summary>
	public class FleetTopManager : MenuSceneBase
	{
		/// <summary>
		/// 艦隊管理TOPプレゼンター
		/// </summary>
		[SerializeField]
		private FleetTopPresenter topPresenter;

		/// <summary>
		/// ゲームで使われているシーンの名前を得る
		/// </summary>
		/// <value>The name of the scene.</value>
		public override string SceneName
		{
			// This name has to match the scene's name in the game.
			get { return "FleetTop"; }
		}

		/// <summary>
		/// シーン等の必要な情報が全て取得された、
		/// 各プレゼンターの画面作成前に呼ばれる通知
		/// </summary>
		/// <param name="loadCompletedEvent">読み込み完了通知</param>
		/// <param name="errorEvent">エラー完了通知</param>
		protected override void OnAwake(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// The observers are set up before loading completes so they exist before the presenter
			// initializes.
			this.topPresenter.SetObserver();
			loadCompletedEvent();
		}

		/// <summary>
		/// プレゼンター作成前、1回初期化処理がよばれます
		/// 初期化処理後、各プレゼンターの作成処理にうつります
		/// </summary>
		/// <param name="loadCompletedEvent">読み込み完了通知</param>
		/// <param name="errorEvent">エラー完了通知</param>
		protected override void OnInitialize(CompletedDelegate loadCompletedEvent, SceneLoadErrorDelegate errorEvent)
		{
			// Enhance data is released when the fleet top opens, before the presenter initializes.
			SingletonClass<EnhanceModel>.Instance.Release();
			this.topPresenter.OnInitialize();
			// The completion callback must always be called, or scene loading does not move on.
			loadCompletedEvent();
		}

		/// <summary>
		/// 予め必要なデータがセットされたプレゼンターの、
		/// ロードが完了した時に呼ばれる通知
		/// </summary>
		protected override void OnLoadCompleted()
		{
			this.topPresenter.OnLoadCompleted();
		}

		/// <summary>
		/// シーンアニメーション開始通知
		/// </summary>
		/// <param name="completedEvent">完了通知イベント</param>
		protected override void OnStartAnimation(CompletedDelegate completedEvent)
		{
			base.OnStartAnimation(completedEvent);
		}

		/// <summary>
		/// シーンアニメーション終了通知
		/// </summary>
		/// <param name="completedEvent">完了通知イベント</param>
		protected override void OnEndAnimation(CompletedDelegate completedEvent)
		{
			base.OnEndAnimation(completedEvent);
		}

		/// <summary>
		/// ヘッダー全体の設定を切り替え終わった時の処理
		/// </summary>
		protected override void OnChangeHeader()
		{
			// The second argument is passed as false when the fleet title is set.
			SingletonMonoBehaviour<MenuCommon>.Instance.Header.ChangeTitle(TextManager.Get(HeaderTitle.Fleet), false);
		}
	}
}
