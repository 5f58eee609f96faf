/*
 * Exposes the inspector-assigned button that opens model selection and the text showing the chosen
 * model name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦3Dモデル登録Viewクラス.
	/// </summary>
	public class ShipModelLoadUIView : MonoBehaviour
	{
		/// <summary>
		/// モデルを追加するボタン.
		/// </summary>
		[Header("ボタン")]
		[SerializeField]
		private Button button;

		/// <summary>
		/// アセット名テキスト.
		/// </summary>
		[Header("アセット名テキスト")]
		[SerializeField]
		private Text nameText;

		public Button Button
		{
			get
			{
				return button;
			}
		}

		public Text NameText
		{
			get
			{
				return nameText;
			}
		}
	}
}
