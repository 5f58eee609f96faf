/*
 * Holds the labels and OK button of the simple popup and can switch all of their text to one font.
 */
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;

namespace Marine
{
	public class SimplePopupView : MonoBehaviour
	{
		[SerializeField]
		private Text titleLabel;
		public Text TitleLabel { get { return titleLabel; } }

		[SerializeField]
		private Text mainLabel;
		public Text MainLabel { get { return mainLabel; } }

		[SerializeField]
		private CommonButton okButton;
		public CommonButton OkButton { get { return okButton; } }

		public void SetFont(Font font)
		{
			titleLabel.font = font;
			mainLabel.font = font;
			// Changes only the first Text found under the button, which can be on the button
			// object itself.
			okButton.gameObject.GetComponentInChildren<Text>().font = font;
		}
	}
}
