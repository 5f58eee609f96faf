/*
 * Shows a banner as open or closed: the raw image is enabled when open, and the off-state object,
 * if one is assigned, is shown only when closed.
 */
namespace Marine.Menu.PvP.Top
{
	using UnityEngine;
	using UnityEngine.UI;

	public class PvPBanner : MonoBehaviour
	{
		[SerializeField]
		private RawImage onImage = null;

		[SerializeField]
		private GameObject offImage = null;

		public RawImage Banner { get { return onImage; } }

		public void Show(bool isOpen)
		{
			onImage.enabled = isOpen;
			if (offImage != null) {
				offImage.SetActive(!isOpen);
			}
		}
	}
}
