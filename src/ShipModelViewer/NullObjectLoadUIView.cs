/*
 * Exposes the inspector-assigned load button and the text showing the loaded asset name, both used
 * by NullObjectLoadUIPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標読み込みを行うUIのView.
	/// </summary>
	public class NullObjectLoadUIView : MonoBehaviour
	{
		/// <summary>
		/// ボタン.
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
