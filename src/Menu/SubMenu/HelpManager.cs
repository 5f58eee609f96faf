using Marine.Menu.SubMenu.Popup;
using UnityEngine;

namespace Marine.Menu.SubMenu
{
	/// <summary>
	/// Opens the help popups from anywhere in the menus: the index of all categories, or the
	/// pages of one category.
	/// </summary>
	public class HelpManager : SingletonMonoBehaviour<HelpManager>
	{
		[SerializeField]
		private HelpData helpData;
		[SerializeField]
		private HelpIndexPopupPresenter indexPopupPrefab;
		[SerializeField]
		private HelpContentsPopupPresenter contentsPopupPrefab;

		/// <summary>
		/// ヘルプ目次を開く
		/// </summary>
		public void Open()
		{
			HelpIndexPopupPresenter popup = Instantiate(indexPopupPrefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
			popup.Init(helpData, () => window.Close());
		}

		/// <summary>
		/// カテゴリのヘルプを開く. It opens over the index, which stays open beneath it.
		/// </summary>
		public void Open(HelpData.Category category)
		{
			HelpContentsPopupPresenter popup = Instantiate(contentsPopupPrefab);
			PopupWindow window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));
			popup.Init(category, () => window.Close());
		}
	}
}
