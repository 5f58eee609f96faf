using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.SubMenu.Popup
{
	/// <summary>
	/// 確認ポップアップ
	/// </summary>
	public class ConfirmView : MonoBehaviour
	{

		#region シリアライズ変数

		/// <summary>
		/// メッセージ
		/// </summary>
		[SerializeField]
		private Text text = null;
		/// <summary>
		/// はいボタン
		/// </summary>
		[SerializeField]
		private Button okButton = null;
		/// <summary>
		/// いいえボタン
		/// </summary>
		[SerializeField]
		private Button ngButton = null;

		#endregion


		#region プロパティ

		/// <summary>
		/// はいボタン
		/// </summary>
		public Button OkButton
		{
			get
			{
				// Returns the serialized button; it is null if the field is not assigned in the
				// inspector.
				return this.okButton;
			}
		}

		/// <summary>
		/// いいえボタン
		/// </summary>
		public Button NgButton
		{
			get
			{
				return this.ngButton;
			}
		}


		/// <summary>
		/// メッセージ
		/// </summary>
		public Text Text
		{
			get
			{
				// The presenter writes the message through this property, so the Text field must
				// be assigned.
				return this.text;
			}
		}

		#endregion
	}
}
