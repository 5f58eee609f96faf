/*
 * Holds the pending-present page's controls and writes its texts: the present count against the
 * limit, the limit warning, the page counter and the empty notice.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.PresentBox
{
	public class PresentBoxView : MonoBehaviour
	{
		[SerializeField] private Text presentNum;					// プレゼント数表示
		[SerializeField] private Text warning2Text;				// ○件までしか表示しない文章
		/// <summary>
		/// This is a CommonButton rather than a Button, and the presenter reads and sets its Enable
		/// flag.
		/// </summary>
		[SerializeField] private CommonButton pageGetButton;		// プレゼントを受け取るボタン
		[SerializeField] private Text pageText;					// ページ数テキスト：〇／〇ページを表示
		[SerializeField] private Button pageBackButton;			// 前のページへ戻るボタン
		[SerializeField] private Button pageNextButton;			// 次のページへ進むボタン
		[SerializeField] private ScrollRect scroll;				// スクロールビューで実行する

		[SerializeField] private Text emptyText;					// もしも0件だったら表示する

		public CommonButton PageGetButton
		{
			get
			{
				return this.pageGetButton;
			}
		}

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
		///残りプレゼント数表示を更新する
		/// </summary>
		public void SetPresentNum(int num, int max)
		{
			// For example, 143 presents with a limit of 500 show 143/500.
			presentNum.text = string.Format("{0}/{1}", num, max);
		}

		/// <summary>
		/// ○件までしか表示しない文章を設定
		/// </summary>
		public void SetWarningText(int max)
		{
			// The Warning2 text is a format string whose {0} receives the limit.
			warning2Text.text = string.Format(TextManager.Get(VELBEVEX.Text.PresentBox.Warning2), max);
		}

		/// <summary>
		/// 〇／〇ページのテキストを設定する
		/// </summary>
		public void SetPageText(int page, int max)
		{
			pageText.text = string.Format(TextManager.Get(VELBEVEX.Text.PresentBox.PageNum), page, max);
		}

		/// <summary>
		/// もしも0件だったら、0件のお知らせを表示する
		/// </summary>
		public void SetEmptyText(bool bEmpty)
		{
			emptyText.gameObject.SetActive(bEmpty);
		}
	}
}
