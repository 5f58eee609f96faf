using System;
using UniRx;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// クレジットポップアップ
	/// </summary>
	public class CreditPopup : PopupPresenterBase
	{

		#region シリアライズ変数

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[UnityEngine.SerializeField]
		private Button closeButton;

		#endregion


		#region 処理関数

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="onClose">ポップアップが閉じたときに実行するイベント</param>
		public void Init(Action onClose)
		{
			// 閉じるボタン押下時
			this.closeButton.OnClickAsObservableWithFrame(30).Subscribe(_ => onClose());
		}

		#endregion
	}
}
