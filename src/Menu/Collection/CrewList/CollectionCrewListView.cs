/*
 * Holds the crew list screen's UI references and formats its texts: the completion header, the
 * empty-list message, the sort label and the page counter.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Collection.CrewList
{
	public class CollectionCrewListView : MonoBehaviour
	{
		[SerializeField]
		ScrollRect scroll = null;
		public ScrollRect Scroll
		{
			get { return scroll; }
		}

		[SerializeField]
		Text headerLabel = null;
		public Text HeaderLabel
		{
			get { return headerLabel; }
		}

		[SerializeField]
		GameObject headerLabelFrame;
		public GameObject HeaderLabelFrame
		{
			get { return headerLabelFrame; }
		}

		[SerializeField]
		Text sortSetting = null;
		[SerializeField]
		Text noneText = null;

		//===========ページ変更系===========

		//右ページ変更ボタン
		[SerializeField]
		Button rightPageButton = null;
		public Button RightPageButton
		{
			get { return rightPageButton; }
		}

		//左ページ変更ボタン
		[SerializeField]
		Button leftPageButton = null;
		public Button LeftPageButton
		{
			get { return leftPageButton; }
		}

		//ページ数テキスト
		[SerializeField]
		Text pageNum = null;

		/// <summary>
		/// タブの表示の更新
		/// </summary>
		/// <param name="sort">ソートの種類</param>
		/// <param name="order">ソート順番</param>
		public void SetSortDisp(string sort, string order)
		{
			// Formats the label as sort and order separated by a slash.
			sortSetting.text = $"{sort}/{order}";
		}

		public void SetHeaderLabel()
		{
			// The owned count is passed as the first format argument and the total as the second,
			// into a format string taken from the text table.
			headerLabel.text = string.Format(
				TextManager.Get(VELBEVEX.Text.Collection.CollectionCompleted),
				SingletonClass<CollectionModel>.Instance.PlayerCrewCount,
				SingletonClass<CollectionModel>.Instance.TotalCrewQuantity
				);
		}

		public void SetNoneText(bool isNone)
		{
			// The text is assigned on every call, even when it is being hidden.
			noneText.gameObject.SetActive(isNone);
			noneText.text = TextManager.Get(VELBEVEX.Text.Collection.NoCrewList);
		}

		public void SetPageNumber(int pageNum, int totalPageNum)
		{
			// Shows the current page over the total, for example 2/5.
			this.pageNum.text = $"{pageNum}/{totalPageNum}";
		}
	}
}
