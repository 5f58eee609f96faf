/*
 * Holds the data for the opening phase of a battle: both fleets' names and formation ids, how the
 * battle starts and is approached, the air superiority outcome, a first-attack result index, and
 * skill indices for the main and friend ship. The constructor fixes every value and tags the
 * script with BattlePhase.Entry. Read-only properties expose the values, so nothing changes after
 * construction.
 */
using Marine.Battle.Logic;
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Battle.Script
{
	/// <summary>
	/// エントリーフェーズのスクリプト
	/// </summary>
	public class BattleEntryPhaseScript : BattleAnimationScript
	{
		private BattleEntryType battleEntryType;
		private BattleApproachType battleApproachType;
		private BattleAirSuperiorityType battleAirSuperiorityType;
		private string playerFleetName;
		private int playerFormationId;
		private string enemyFleetName;
		private int enemyFormationId;
		private bool isSkipEnable;
		/// <summary>
		/// These -1 initializers are always overwritten by the constructor; -1 is the value that
		/// means no first-attack result or no skill.
		/// </summary>
		private int firstAttackResultIndex = -1;
		private int mainShipSkillIndex = -1;
		private int friendShipSkillIndex = -1;

		/// <summary>
		/// When the caller leaves them out, the two skill indices default to -1, meaning no skill,
		/// and skipping defaults to allowed. firstAttackResultIndex has no default and must always
		/// be passed, with -1 when there is no first attack.
		/// </summary>
		public BattleEntryPhaseScript(
			int id,
			List<BattleLogicShipData> playerBattleShipList,
			List<BattleLogicShipData> enemyBattleShipList,
			string playerFleetName,
			int playerFormationId,
			string enemyFleetName,
			int enemyFormationId,
			BattleEntryType battleEntryType,
			int firstAttackResultIndex,
			BattleApproachType battleApproachType,
			BattleAirSuperiorityType airSuperiorityType,
			int mainShipSkillIndex = -1,
			int friendShipSkillIndex = -1,
			bool isSkipEnable = true
		) : base(id, BattlePhase.Entry, playerBattleShipList, enemyBattleShipList)
		{
			this.playerFleetName = playerFleetName;
			this.playerFormationId = playerFormationId;
			this.enemyFleetName = enemyFleetName;
			this.enemyFormationId = enemyFormationId;
			this.battleEntryType = battleEntryType;
			this.firstAttackResultIndex = firstAttackResultIndex;
			this.battleApproachType = battleApproachType;
			this.battleAirSuperiorityType = airSuperiorityType;
			this.mainShipSkillIndex = mainShipSkillIndex;
			this.friendShipSkillIndex = friendShipSkillIndex;
			this.isSkipEnable = isSkipEnable;
		}

		/// <summary>
		/// 戦闘開始エントリーのタイプ
		/// </summary>
		public BattleEntryType BattleEntryType {
			get => battleEntryType;
		}

		/// <summary>
		/// 先制攻撃判定の結果 -1で無効, 0以上は先制攻撃の結果のインデックス
		/// </summary>
		public int FirstAttackResultIndex {
			get => firstAttackResultIndex;
		}

		public BattleApproachType BattleApproachType {
			get => battleApproachType;
		}

		public BattleAirSuperiorityType BattleAirSuperiorityType {
			get => battleAirSuperiorityType;
		}

		/// <summary>
		/// スキルのIndex（0～2、-1で無効）
		/// </summary>
		public int MainShipSkillIndex {
			get => mainShipSkillIndex;
		}

		/// <summary>
		/// スキルのIndex（0～2、-1で無効）
		/// </summary>
		public int FriendShipSkillIndex {
			get => friendShipSkillIndex;
		}

		public string PlayerFleetName {
			get { return playerFleetName; }
		}

		public int PlayerFormationId {
			get { return playerFormationId; }
		}

		public string EnemyFleetName {
			get { return enemyFleetName; }
		}

		public int EnemyFormationId {
			get { return enemyFormationId; }
		}

		public bool IsSkipEnable {
			get { return isSkipEnable; }
		}

	}
}
