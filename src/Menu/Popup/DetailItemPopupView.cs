/*
 * Holds the item popup's close button, name text, description text and icon image, exposing them
 * so the presenter can fill them in and subscribe.
 */
namespace Marine.Menu.Popup {
	using UnityEngine;
	using UnityEngine.UI;

	public class DetailItemPopupView : MonoBehaviour {
		[SerializeField]
		private Button closeButton;
		public Button CloseButton { get { return this.closeButton; } }
		[SerializeField]
		private Text itemName;
		public Text ItemName { get { return this.itemName; } }
		[SerializeField]
		private Text description;
		public Text Description { get { return this.description; } }
		[SerializeField]
		private Image itemIcon;
		public Image ItemIcon { get { return this.itemIcon; } }

		public void SetImage(Sprite sp) {
			this.itemIcon.sprite = sp;
		}
	}
}
