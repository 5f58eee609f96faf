/*
 * Exposes, read-only, the scroll area and cancel button that the release popup presenter fills and
 * listens to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Tree.Popup
{
	public class TreeReleasePopupView : MonoBehaviour
	{
		[SerializeField]
		private ScrollRect scroll;
		[SerializeField]
		private Button cancelButton;

		public ScrollRect Scroll { get { return scroll; } }
		public Button CancelButton { get { return cancelButton; } }
	}
}
