/*
 * Holds the ship list screen's widgets and formats its texts. The sort setting reads "sort/order"
 * and the page number reads "current/total". The completion header is built from the player's ship
 * count and the total ship count in CollectionModel, and there is an empty-list message. The
 * presenter reaches the scroll view, header frame and page buttons through the properties.
 */
namespace Marine.Menu.Collection.ShipList
{
	using VELBEVEX.Text;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// コレクションメニューの艦船一覧画面のUI描画を行うクラス
	/// </summary>
	public class CollectionShipListView : MonoBehaviour
	{
		[SerializeField]
		private Button settingButton;

		[SerializeField]
		private ScrollRect scroll;

		[SerializeField]
		private Text headerLabel;

		[SerializeField]
		private GameObject headerLabelFrame;

		[SerializeField]
		private Text sortSetting;

		[SerializeField]
		private Text noneText;

		[SerializeField]
		private Button rightPageButton;

		[SerializeField]
		private Button leftPageButton;

		[SerializeField]
		private Text pageNum;

        public Button SettingButton
        {
            get
            {
                return this.settingButton;
            }
        }

        public ScrollRect Scroll
        {
            get
            {
                return this.scroll;
            }
        }

        public GameObject HeaderLabelFrame
		{
            get
            {
                return this.headerLabelFrame;
            }
        }

        public Button RightPageButton
        {
            get
            {
                return this.rightPageButton;
            }
        }

        public Button LeftPageButton
        {
            get
            {
                return this.leftPageButton;
            }
        }

        public void SetSortDisp(string sort, string order)
		{
			this.sortSetting.text = string.Format("{0}/{1}", sort, order);
		}

		public void SetHeaderLabel()
		{
			var str = TextManager.Get(Collection.CollectionCompleted);
			// The localized text is used as a format string, with the player's ship count as {0}
			// and the total as {1}.
			this.headerLabel.text = string.Format(str, CollectionModel.Instance.PlayerShipCount, CollectionModel.Instance.TotalShipQuantity);
		}

		public void SetNoneText(bool isNone)
		{
			// The message text is set on every call, even when it is being hidden.
			this.noneText.gameObject.SetActive(isNone);
			this.noneText.text = TextManager.Get(Collection.NoShipList);
		}

		public void SetPageNumber(int pageNum, int totalPageNum)
		{
			// Example: page 2 of 5 reads "2/5".
			this.pageNum.text = string.Format("{0}/{1}", pageNum, totalPageNum);
		}
	}
}
