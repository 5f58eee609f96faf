using UniRx;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// 確認ポップアップ
	/// </summary>
	public class ConfirmPresenter : PopupPresenterBase
	{

		#region シリアライズ変数

		/// <summary>
		/// 制御対象のView
		/// </summary>
		[UnityEngine.SerializeField]
		private ConfirmView view;

		#endregion


		#region 処理関数

		/// <summary>
		/// ポップアップを初期化します
		/// </summary>
		/// <param name="text">ポップアップに表示する文章</param>
		/// <param name="onClickOk">はいが押された時の処理</param>
		/// <param name="onClickNg">いいえが押された時の処理</param>
		public void OnInitialize(string text, System.Action onClickOk, System.Action onClickNg)
		{
			// 処理を登録
			this.view.Text.text = text;
			// OnClickAsObservableWithTime(0.5f) spaces out clicks, so a fast double tap does not
			// run onClickOk twice; the subscription is never disposed, so calling OnInitialize
			// again adds a second handler.
			this.view.OkButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClickOk.Invoke());
			// onClickNg is invoked without a null check, so a caller must always pass an action,
			// even an empty one.
			this.view.NgButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClickNg.Invoke());
		}

		#endregion
	}
}
