using System;
using UniRx;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// 著作権選択ポップアップ
	/// </summary>
	public class RightsDescriptionSelectPopup : PopupPresenterBase
	{
		#region シリアライズ変数

		/// <summary>
		/// 利用規約へのリンク
		/// </summary>
		[UnityEngine.SerializeField]
		private Button tos;
		/// <summary>
		/// クレジットへのリンク
		/// </summary>
		[UnityEngine.SerializeField]
		private Button credit;

		/// <summary>
		/// 閉じるボタン
		/// </summary>
		[UnityEngine.SerializeField]
		private Button closeButton;

		#endregion

		#region 処理関数
		/// <summary>
		/// 初期化する
		/// </summary>
		/// <param name="onClose">閉じるボタン押下時の処理</param>
		/// <param name="onTos">ToSボタン押下時の処理</param>
		/// <param name="onCredit">クレジットボタン押下時の処理</param>
		public void Init(Action onClose, Action onTos, Action onCredit)
		{
			// Close and terms of use wait 30 frames between clicks, while credit waits half a
			// second.
			this.closeButton.OnClickAsObservableWithFrame(30).Subscribe(_ => onClose());
			this.tos.OnClickAsObservableWithFrame(30).Subscribe(_ => onTos());
			this.credit.OnClickAsObservableWithTime(0.5f).Subscribe(_=> onCredit());
		}
		#endregion
	}
}
