using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦選択ボタン.
	/// </summary>
	public class DataSelectShipButton : MonoBehaviour
	{
		/// <summary>
		/// ボタンに表示するテキスト.
		/// </summary>
		[SerializeField]
		[Header("テキスト")]
		private Text text;
		/// <summary>
		/// ボタン.
		/// </summary>
		[SerializeField]
		[Header("ボタン")]
		private Button button;
		/// <summary>
		/// グレーアウトイメージ.
		/// </summary>
		[SerializeField]
		[Header("グレーアウトイメージ")]
		private Image grayoutImage;

		public Button Button
		{
			get
			{
				return button;
			}
		}

		/// <summary>
		/// The label doubles as the mesh name handed back when the player confirms a choice.
		/// </summary>
		public string Text
		{
			get
			{
				return text.text;
			}
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		/// <param name="text">艦名.</param>
		public void Initialize(string text)
		{
			this.text.text = text;
		}

		/// <summary>
		/// ボタンを操作できるか設定する.
		/// </summary>
		/// <param name="active"></param>
		public void SetButtonActive(bool active)
		{
			// The gray overlay is shown exactly when the button cannot be clicked.
			grayoutImage.gameObject.SetActive(!active);
			Button.interactable = active;
		}
	}
}
