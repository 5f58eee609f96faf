namespace Marine.Battle.Model
{
	/// <summary>
	/// 艦種. The values are the ship category numbers of the master data and start at 1, so 0
	/// means "not yet worked out".
	/// </summary>
	public enum ShipCategoryNames
	{
		BB = 1, // 戦艦
		CV,     // 空母
		CA,     // 重巡
		CL,     // 軽巡
		DD,     // 駆逐艦
		SS,     // 潜水艦
	}
}
