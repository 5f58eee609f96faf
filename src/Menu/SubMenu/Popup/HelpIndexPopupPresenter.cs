using UniRx;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// ヘルプ目次ポップアップ
	/// </summary>
	public class HelpIndexPopupPresenter : PopupPresenterBase
	{
		#region シリアライズ変数

		/// <summary>
		/// 制御対象のView
		/// </summary>
		[UnityEngine.SerializeField]
		private HelpIndexPopupView view;

		/// <summary>
		/// ヘルプコンテンツポップアップ
		/// </summary>
		[UnityEngine.SerializeField]
		private HelpContentsPopupPresenter contentsPopup;

		#endregion

		#region 処理関数

		/// <summary>
		/// ポップアップを初期化します
		/// </summary>
		/// <param name="data">ヘルプコンテンツデータ</param>
		/// <param name="onClose">ポップアップが閉じるときに実行する</param>
		public void Init(HelpData data, System.Action onClose)
		{
			// 初期化
			this.view.Init(
				data,
				category =>
				{
					// 各ヘルプを開く
					SingletonMonoBehaviour<HelpManager>.Instance.Open(category);
				});
			// 閉じるボタン押下時の処理
			this.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClose.Invoke());
		}

		#endregion
	}
}
