/*
 * Groups the factory screen's OK and Ready buttons with their caption texts. FactoryBasePresenter
 * reads the buttons' Enable flags to decide whether a tap opens a popup or an error.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

	public class FactoryButtons : MonoBehaviour
	{
		[SerializeField] CommonButton okButton;
		[SerializeField] CommonButton readyButton;

		[SerializeField] Text okButtonText;
		[SerializeField] Text readyButtonText;

		public CommonButton OkButton { get { return okButton; } }
		public CommonButton ReadyButton { get { return readyButton; } }

		public void SetOkButtonText(string text)
		{
			this.okButtonText.text = text;
		}

		public void SetReadyButonText(string text)
		{
			this.readyButtonText.text = text;
		}
	}
}
