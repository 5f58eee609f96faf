/*
 * Holds the history page's controls and writes the page counter and the empty-list notice.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	public class PresentBoxHistoryView : MonoBehaviour
	{
		[SerializeField] private Text pageText;							// ページ数テキスト：〇／〇ページを表示
		[SerializeField] private Button pageBackButton;					// 前のページへ戻るボタン
		[SerializeField] private Button pageNextButton;					// 次のページへ進むボタン
		[SerializeField] private ScrollRect scroll;						// スクロールビューで実行する

		[SerializeField] private Text emptyText;							// もしも0件だったら表示する

		public Button PageBackButton
		{
			get
			{
				return this.pageBackButton;
			}
		}

		public Button PageNextButton
		{
			get
			{
				return this.pageNextButton;
			}
		}

		public ScrollRect Scroll
		{
			get
			{
				return this.scroll;
			}
		}

		/// <summary>
		/// 〇／〇ページのテキストを設定する
		/// </summary>
		public void SetPageText(int page, int max)
		{
			// The PageNum text from TextManager is used as a format string, with page as {0} and
			// max as {1}.
			pageText.text = string.Format(TextManager.Get(VELBEVEX.Text.PresentBox.PageNum), page, max);
		}

		/// <summary>
		/// もしも0件だったら、0件のお知らせを表示する
		/// </summary>
		public void SetEmptyText(bool bEmpty)
		{
			// The notice is shown only when the caller passes true, which the presenter does when
			// the history total is zero.
			emptyText.gameObject.SetActive(bEmpty);
		}
	}
}
