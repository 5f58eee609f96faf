using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		/// <summary>
		/// 出撃可否付与パーツ数ポップアップ表示View
		/// </summary>
		public class NonClosePopupView : MonoBehaviour
		{
			/// <summary>
			/// タイトルテキスト
			/// </summary>
			[SerializeField] private Text titleText = null;

			/// <summary>
			/// 本文テキスト
			/// </summary>
			[SerializeField] private Text messageText = null;

			/// <summary>
			/// ボタン上テキスト
			/// </summary>
			[SerializeField] private Text linkButtonText = null;

			/// <summary>
			/// ボタン
			/// </summary>
			[SerializeField] private Button linkButton = null;
			/// <summary>
			/// The presenter subscribes to this button's clicks; the view itself attaches no
			/// handler.
			/// </summary>
			public Button LinkButton { get { return linkButton; } }

			/// <summary>
			/// 各文字をセットする
			/// </summary>
			/// <param name="title">タイトル文字</param>
			/// <param name="message">本文文字</param>
			/// <param name="linkButtonText">ボタン上文字</param>
			public void SetString(string title, string message, string linkButtonText)
			{
				// All three texts are overwritten on every call, so passing null clears a label
				// instead of keeping what the prefab had.
				titleText.text = title;
				messageText.text = message;
				this.linkButtonText.text = linkButtonText;
			}
		}
	}
}
