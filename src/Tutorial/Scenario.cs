using System;

namespace Marine.Tutorial
{
	/// <summary>
	/// One tutorial scenario: the events played for one progress step.
	/// </summary>
	[Serializable]
	public class Scenario
	{
		/// <summary>対応する ProgressType の値</summary>
		public int progress;
		/// <summary>順に実行するイベント</summary>
		public EventData[] eventList;
	}
}
