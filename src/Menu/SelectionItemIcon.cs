using UnityEngine;
using UnityEngine.UI;
using Marine.Menu.Popup;

namespace Marine.Menu
{
	/// <summary>
	/// Item icon.
	/// </summary>
	public class SelectionItemIcon : ItemIcon
	{
		/// <summary>
		/// SelectedImage.
		/// </summary>
		[SerializeField]
		private GameObject selectedImage;

		/// <summary>
		/// Sets the focus.
		/// </summary>
		/// <param name="focus">If set to <c>true</c> focus.</param>
		public void SetFocus(bool focus)
		{
			// Only toggles the marker; it does not change the button or its handlers.
			selectedImage.SetActive(focus);
		}
	}
}
