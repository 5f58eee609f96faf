/*
 * Holds one WeatherKind value in a public field.
 */
using Marine.Weather;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 気象情報.
	/// </summary>
	public class WeatherlInfo
	{
		public WeatherKind WeatherKind;
	}
}
