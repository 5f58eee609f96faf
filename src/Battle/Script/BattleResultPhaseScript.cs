/*
 * Carries what the result phase shows after a battle: an achieved flag for each objective, the MVP
 * ship index, and three reward lists for normal, rank and special rewards. The constructor tags
 * the script with BattlePhase.Result. The base class rebuilds the fleet lists, but these lists are
 * stored as given, so the script shares them with the caller.
 */
using Marine.Battle.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Battle.Script
{
	/// <summary>
	/// リザルトフェーズのスクリプトクラス
	/// </summary>
	public class BattleResultPhaseScript : BattleAnimationScript
	{

		private List<bool> achievedList;
		private int mvpShipIndex;
		private List<BattleResultRewardModel> rewardItemList;		// List<BattleResultRewardModel>
		private List<BattleResultRewardModel> rankRewardItemList;	// List<BattleResultRewardModel>
		private List<BattleResultRewardModel> specialRewardItemList;	// List<BattleResultRewardModel>

		public BattleResultPhaseScript(
			int id,
			List<BattleLogicShipData> playerBattleShipList,
			List<BattleLogicShipData> enemyBattleShipList,
			List<bool> achievedList,
			int mvpShipIndex,
			List<BattleResultRewardModel> rewardItemList,
			List<BattleResultRewardModel> rankRewardItemList,
			List<BattleResultRewardModel> specialRewardItemList
			):base(id, BattlePhase.Result, playerBattleShipList, enemyBattleShipList)
		{
			this.achievedList = achievedList;
			this.mvpShipIndex = mvpShipIndex;
			this.rewardItemList = rewardItemList;
			this.rankRewardItemList = rankRewardItemList;
			this.specialRewardItemList = specialRewardItemList;
		}

		public List<bool> AchievedList {
			get => achievedList;
		}

		public int MvpShipIndex {
			get { return mvpShipIndex; }
		}

		/// <summary>
		/// 通常報酬
		/// List<BattleResultRewardModel>
		/// </summary>
		public List<BattleResultRewardModel> RewardItemList {
			get { return rewardItemList; }
		}

		/// <summary>
		/// ランク報酬
		/// List<BattleResultRewardModel>
		/// </summary>
		public List<BattleResultRewardModel> RankRewardItemList {
			get { return rankRewardItemList; }
		}

		/// <summary>
		/// スペシャル報酬
		/// List<BattleResultRewardModel>
		/// </summary>
		public List<BattleResultRewardModel> SpecialRewardItemList {
			get { return specialRewardItemList; }
		}

		/// <summary>
		/// 目的達成した数を返却
		/// </summary>
		/// <returns></returns>
		public int GetAchievedCount ()
		{
			// Counts only the true entries: for achieved flags true, false, true it returns 2.
			return achievedList.Count(x => x == true);
		}
	}
}
