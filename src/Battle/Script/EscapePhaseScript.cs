/*
 * Holds the data for a retreat phase: the entry type, the approach type and an escape pattern
 * number. The constructor fixes all three and tags the script with BattlePhase.Escape, and the
 * base class copies both fleets.
 */
using Marine.Battle.Logic;
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Battle.Script
{
	/// <summary>
	/// 撤退フェーズのスクリプトクラス
	/// </summary>
	public class EscapePhaseScript : BattleAnimationScript
	{

		private BattleEntryType battleEntryType;
		private BattleApproachType battleApproachType;
		private int escapePattern;

		public EscapePhaseScript(int id,
			List<BattleLogicShipData> playerBattleShipList,
			List<BattleLogicShipData> enemyBattleShipList,
			BattleEntryType battleEntryType,
			BattleApproachType battleApproachType,
			int escapePattern
		)
		: base(id, BattlePhase.Escape, playerBattleShipList, enemyBattleShipList)
		{
			this.battleEntryType = battleEntryType;
			this.battleApproachType = battleApproachType;
			this.escapePattern = escapePattern;
		}

		public BattleEntryType BattleEntryType {
			get => battleEntryType;
		}

		public BattleApproachType BattleApproachType {
			get => battleApproachType;
		}

		public int EscapePattern {
			get => escapePattern;
		}
	}
}
