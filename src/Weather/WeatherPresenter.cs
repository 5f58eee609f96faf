/*
 * Connects the weather view to its callers. It passes out the toggle button's click stream and
 * turns a WeatherKind into the Japanese label shown in the view's text.
 */
using UnityEngine;
using System;
using UniRx;
using UnityEngine.UI;

namespace Marine.Weather {
	public class WeatherPresenter : MonoBehaviour {

		[SerializeField]
		private WeatherView view;

		public IObservable<Unit> OnClickButtonAsObservable() {
			return view.WeatherToggleButton.OnClickAsObservable();
		}

		public void SetWeatherText(Marine.Weather.WeatherKind kind) {
			var text = string.Empty;
			switch(kind) {
				case Marine.Weather.WeatherKind.Sunny: {
					text = "晴れ";
					break;
				}
				case Marine.Weather.WeatherKind.Rain: {
					text = "雨";
					break;
				}
				case Marine.Weather.WeatherKind.Cloudy: {
					text = "くもり";
					break;
				}
				case Marine.Weather.WeatherKind.Snow: {
					text = "雪";
					break;
				}
				// An unknown kind is logged as an error, and the label is set to an empty string.
				default: {
					Debug.LogError("Unknown WeatherKind: " + kind);
					break;
				}
			}
			view.WeatherText.text = text;
		}
	}
}
