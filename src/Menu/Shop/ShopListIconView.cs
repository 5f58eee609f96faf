/*
 * Holds the serialized widgets of one shop-list entry. SetData shows the shop's name and toggles
 * the "new" mark from ShopInfo. The button and icon are exposed for the owner to wire and fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Shop 
{
	public class ShopListIconView : MonoBehaviour
	{
		[SerializeField]
		private Button button = default;

		public Button Button { get { return button; } }

		[SerializeField]
		private Image icon = default;

		public Image Icon { get { return icon; } }

		[SerializeField]
		private Text nameText = default;

		public Text Name { get { return nameText; } }

		[SerializeField]
		private Image newMark = default;
		
		/// <summary>
		/// 表示を変更する
		/// </summary>
		/// <param name="info">ショップリストが管理している情報</param>
		public void SetData(ShopModel.ShopInfo info) 
		{
			nameText.text = info.Name;
			// The mark is hidden by deactivating its GameObject when IsNew is false.
			newMark.gameObject.SetActive(info.IsNew);
		}
	}

}
