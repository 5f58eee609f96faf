/*
 * Holds inspector-assigned references to the weather toggle button and label, exposed read-only
 * for WeatherPresenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Weather {
	public class WeatherView : MonoBehaviour {

		[SerializeField]
		private Button weatherToggleButton;
		public Button WeatherToggleButton {
			get{
				return weatherToggleButton;
			}
		}

		[SerializeField]
		private Text weatherText;
		public Text WeatherText {
			get{
				return weatherText;
			}
		}
	}
}
