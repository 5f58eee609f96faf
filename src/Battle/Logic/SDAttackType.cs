namespace Marine.Battle.Logic
{
	/// <summary>
	/// スキルの攻撃種別. Skill data stores it as an int on the same scale as BattleSDAttackType.
	/// </summary>
	public enum SDAttackType
	{
		None = 0,
		Cannon,         // 砲撃
		Torpedo,        // 雷撃
		Airplane,       // 艦載機爆撃
		DepthCharge,    // 爆雷
	}
}
