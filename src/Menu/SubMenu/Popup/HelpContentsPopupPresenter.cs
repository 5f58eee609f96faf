using UniRx;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// ヘルプコンテンツポップアップ
	/// </summary>
	public class HelpContentsPopupPresenter : PopupPresenterBase
	{
		#region シリアライズ変数

		/// <summary>
		/// 制御対象のView
		/// </summary>
		[UnityEngine.SerializeField]
		private HelpContentsPopupView view;

		#endregion



		#region 処理関数

		/// <summary>
		/// ポップアップを初期化します
		/// </summary>
		/// <param name="data">カテゴリのデータ</param>
		/// <param name="onClose">ポップアップが閉じるときに実行する</param>
		public void Init(HelpData.Category data, System.Action onClose)
		{
			// 初期化
			this.view.Init(data);
			// 閉じるボタン押下時の処理
			this.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClose.Invoke());
		}

		#endregion
	}
}
