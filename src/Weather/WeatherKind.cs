namespace Marine.Weather
{
	/// <summary>
	/// 天候. Stage data casts its weather number straight to this type, so the values follow
	/// Menu.Stage.Area.StageWeatherType (1 to 4).
	/// </summary>
	public enum WeatherKind
	{
		Sunny = 1,  // 晴れ
		Cloudy,     // くもり
		Rain,       // 雨
		Snow,       // 雪
	}
}
