/*
 * Holds the parameter popup's row titles, the power text, one BasicParametersPresenter per row and
 * the close button, exposed for the presenter to fill.
 */
namespace Marine.Menu.Popup {
	using Marine.Menu.Fleet;
	using UnityEngine;
	using UnityEngine.UI;
	public class DetailParamerterPopupView : MonoBehaviour {
		[SerializeField]
		private Text[] titles;
		public Text[] Titles { get { return this.titles; } }
		[SerializeField]
		private Text power;
		public Text Power { get { return this.power; } }
		[SerializeField]
		private BasicParametersPresenter[] parameters;
		public BasicParametersPresenter[] Parameters { get { return this.parameters; } }
		[SerializeField]
		private Button closeButton;
		public Button CloseButton { get { return this.closeButton; } }
	}
}
