namespace Marine.Menu.Guild
{
	public enum GuildMemberPosition
	{
		Normal = 1,				// 一般
		SubMaster = 2,			// 副官
		Master = 3				// 司令
	}

	public enum GuildRecommendType
	{
		/// <summary>
		/// Invalid is 0, so an unset field reads as invalid.
		/// </summary>
		Invalid = 0,        // 不正値
		LowerMember = 1,    // 所属プレイヤー数 < 中央値
		HigherMember = 2,   // 所属プレイヤー数 > 中央値
		AutoApproval = 3,   // 自動承認OFF
		HigherRank = 4,     // 司令好きレート > 中央値
		LowerRank = 5,      // 司令好きレート < 中央値
		/// <summary>
		/// UpperRanking means the top 10 percent by level.
		/// </summary>
		UpperRanking = 6,   // Lvで上位10％
	}
}
