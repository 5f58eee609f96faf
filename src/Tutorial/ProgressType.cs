namespace Marine.Tutorial
{
	/// <summary>
	/// チュートリアルの進行度. The values follow the order of play, because TutorialModel.Next and
	/// Back step by one: each screen moves on one step before asking for its tutorial data, e.g.
	/// Home4 then Gacha then GachaPlay, and Home5 then Homeport.
	/// </summary>
	public enum ProgressType
	{
		Start = 0,
		Home1,
		SallyInfo1,
		BattlePlay1,
		SallyInfo2,
		BattlePlay2,
		Home2,
		ShipLevelupList,
		Home3,
		SallyInfo3,
		SallyInfo4,
		BattlePlay3,
		Home4,
		Gacha,
		GachaPlay,
		Home5,
		Homeport,
		HomeportRebuildStart,
		HomeportRebuildCompleted,
	}
}
