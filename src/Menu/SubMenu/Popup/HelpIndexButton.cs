using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// ヘルプ選択用ボタン
	/// </summary>
	public class HelpIndexButton : MonoBehaviour
	{
		#region シリアライズ変数

		/// <summary>
		/// カテゴリ名テキスト
		/// </summary>
		[SerializeField]
		private Text text;
		/// <summary>
		/// ボタン
		/// </summary>
		[SerializeField]
		private Button button;

		#endregion

		#region プロパティ

		/// <summary>
		/// ボタン
		/// </summary>
		public Button Button
		{
			get
			{
				return this.button;
			}
		}

		#endregion

		#region 処理関数

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="data">ボタン登録カテゴリ</param>
		public void Init(HelpData.Category data)
		{
			// Only the label is set here; the click handler is registered by HelpIndexPopupView.
			this.text.text = data.Title;
		}

		#endregion
	}
}
