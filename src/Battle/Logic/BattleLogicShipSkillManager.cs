/*
 * Picks which skills a ship fires and which enemy ships they hit, using the ship data's skill
 * list, its invoke rate, its hate values and the skill master. JudgeAttackSkillInvoke returns the
 * attack-timing skill that won its roll. GetAttackTargetShipList turns a skill's target type and
 * quantity into a list of living, attackable opponents. ProcessCounterAttack decides whether a
 * damaged ship answers with a counter and packs the result into InvokedCounterData.
 * GetAttackEffectDescription builds a short Japanese summary of an attack skill from its master
 * row.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Battle.Logic
{
	/// <summary>
	/// BattleLogicShipのスキル実行を司るクラス
	/// </summary>
	public class BattleLogicShipSkillManager
	{
		/// <summary>
		/// 攻撃時スキル発動
		/// </summary>
		/// <param name="actorShip">アクター艦</param>
		/// <param name="opponentShipList">対戦側艦船リスト</param>
		/// <returns></returns>
		public static BattleLogicShipData.ShipSkillData JudgeAttackSkillInvoke ( BattleLogicShipData actorShip, List<BattleLogicShipData> opponentShipList )
		{
			// 攻撃時スキルリストを取得
			foreach ( var shipSkill in actorShip.ShipSkillList.Where(x => x.Timing == (int)BattleLogicSkillManager.TimingEnum.Attack) )
			{
				// 確率計算で発動可能かどうかを判断する
				if ( shipSkill.IsInvoked ( actorShip.ShipSkillInvokeRate ) )
				{
					// DecreaseFiringRate is called only on the skill that won its roll, after the
					// roll and before it is returned. Skills later in the list are not rolled once
					// one succeeds.
					shipSkill.DecreaseFiringRate ();
					return shipSkill;
				}
			}

			// Null means no attack-timing skill won its roll, including when the ship has no such
			// skill.
			return null;
		}

		/// <summary>
		/// 攻撃スキル対象艦リスト取得
		/// </summary>
		/// <param name="actorShip"></param>
		/// <param name="opponentShipList"></param>
		/// <param name="target"></param>
		/// <param name="quantity"></param>
		/// <returns></returns>
		public static List<BattleLogicShipData> GetAttackTargetShipList ( BattleLogicShipData actorShip, List<BattleLogicShipData> opponentShipList, int target, int quantity )
		{
			// Target types with no case here, such as Own, OpponentAttacker and Airplane, fall
			// through and return this empty list.
			var returnShipList = new List<BattleLogicShipData> ();
			BattleLogicShipData tmpShip = null;

			switch ( (BattleLogicSkillManager.TargetTypeEnum)target )
			{
				case BattleLogicSkillManager.TargetTypeEnum.FlagShip:
					// 対戦相手の先頭
					tmpShip = opponentShipList.FirstOrDefault ( x => actorShip.IsAttackableToTarget ( x ) && x.Index == 1 && x.IsAlive () );
					if ( tmpShip != null )
					{
						returnShipList.Add ( tmpShip );
					}
					break;
				// Weighted random pick: each candidate's weight is its UpdatedHate times the
				// actor's relative hate for its category. With weights 10 and 30 the sum is 40,
				// the draw is 0 to 39, and the first ship is picked when the draw is below 10, so
				// 1 time in 4.
				case BattleLogicSkillManager.TargetTypeEnum.HateHighest:
					var hateList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsAlive () ).ToList ();
					int hateSum = 0;

					foreach ( var hateTargetShip in hateList )
					{
						int hate = hateTargetShip.UpdatedHate * actorShip.GetRelativeHateByShipCategory ( hateTargetShip.Category );
						hateSum += hate;
					}

					// Unity's integer Random.Range leaves out the maximum. If hateSum is 0, the
					// draw is 0, no running sum exceeds it, and the list stays empty.
					int randamHateValue = Random.Range ( 0, hateSum );
					int tmpSum = 0;
					foreach ( var hateTargetShip in hateList )
					{
						tmpSum += hateTargetShip.UpdatedHate * actorShip.GetRelativeHateByShipCategory ( hateTargetShip.Category );
						// The strict greater-than keeps the pick inside a ship's own span of
						// weight. With weights 10 and 30, draws 0 to 9 go to the first ship and 10
						// to 39 go to the second.
						if ( tmpSum > randamHateValue )
						{
							tmpShip = hateTargetShip;
							break;
						}
					}
					if ( tmpShip != null )
					{
						returnShipList.Add ( tmpShip );
					}
					break;
				case BattleLogicSkillManager.TargetTypeEnum.HateLowest:
					// The score here is UpdatedHate plus the relative hate, not the product used
					// above. OrderBy keeps ties in list order, so the earliest of equal ships is
					// chosen.
					tmpShip = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsAlive () ).OrderBy ( x => ( x.UpdatedHate + actorShip.GetRelativeHateByShipCategory ( x.Category ) ) ).FirstOrDefault ();
					if ( tmpShip != null )
					{
						returnShipList.Add ( tmpShip );
					}
					break;

				case BattleLogicSkillManager.TargetTypeEnum.AllCategory:
					// Takes the quantity highest-scoring ships by the same sum. If fewer qualify,
					// all of them are returned.
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsAlive () ).OrderByDescending ( x => ( x.UpdatedHate + actorShip.GetRelativeHateByShipCategory ( x.Category ) ) ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllBB:
					// The category cases below keep the opponents' list order and take the first
					// quantity matches, with no hate ordering.
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsBattleShip () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllCV:
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsAirCarrier () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllCA:
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsHeavyCruiser () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllCL:
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsLightCruiser () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllDD:
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsDestroyer () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
				case BattleLogicSkillManager.TargetTypeEnum.AllSS:
					returnShipList = opponentShipList.Where ( x => actorShip.IsAttackableToTarget ( x ) && x.IsSubmarine () && x.IsAlive () ).Take ( quantity ).ToList ();
					break;
			}

			return returnShipList;
		}

		/// <summary>
		/// カウンタースキル発動
		/// </summary>
		/// <returns></returns>
		public static InvokedCounterData ProcessCounterAttack ( BattleLogicShipData actorShip, BattleLogicShipData targetShip, int sdAttackType, int engageTypeRate, int airSuperityRate, int crashJudgeValue )
		{
			// 被攻撃スキル判定
			var counterSkill = actorShip.ShipSkillList.FirstOrDefault ( x => x.Timing == (int)BattleLogicSkillManager.TimingEnum.Damaged );

			// Only the first Damaged-timing skill in the list is checked. No counter is made
			// against a submarine or when the roll fails.
			if ( counterSkill != null && counterSkill.IsInvoked ( actorShip.ShipSkillInvokeRate ) && !targetShip.IsSubmarine ())
			{
				int counterEffectValue = 0;
				BattleSDActionType counterSDActionType = BattleSDActionType.Attack;

				var counterMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipSkillMasterById ( counterSkill.MasterId );
				// A missing master row falls to the anti-ship branch, whose effect value stays 0.
				if ( counterMaster != null && counterMaster.Target == (int)BattleLogicSkillManager.TargetTypeEnum.Airplane )
				{
					// 対空カウンター
					if ( targetShip.IsAirCarrier () )	// 航空巡洋艦のみ出来る対空カウンター
					{
						VELBEVEX.LHDebug.Log ( string.Format ( "★{0}が対空カウンター！" ,actorShip.Name) );
						counterEffectValue = counterMaster.EffectValue;
						counterSDActionType = BattleSDActionType.AntiAirCounter;
					} else
					{
						// 航空攻撃のみ発動のスキルは航空巡洋艦以外では発動しない
						return null;	// スキルを発動しない
					}
				} else
				{
					// 対艦カウンター
					counterSDActionType = BattleSDActionType.AttackCounter;
				}

				// Only these three fields are set. The other InvokedCounterData properties stay at
				// 0.
				return new InvokedCounterData ()
				{
					MasterId = counterSkill.MasterId,
					CounterEffectValue = counterEffectValue,
					SDActionType = counterSDActionType,
				};
			}
			return null;
		}

		/// <summary>
		/// 攻撃系スキル概要
		/// </summary>
		/// <param name="shipSkillData"></param>
		/// <returns></returns>
		public static string GetAttackEffectDescription ( BattleLogicMasterModel.ShipSkillMaster shipSkillData )
		{
			string target = string.Empty;
			string quantityStr = string.Empty;
			string attackTypeStr = string.Empty;

			switch ( shipSkillData.Target )
			{
				case (int)BattleLogicSkillManager.TargetTypeEnum.OpponentAttacker:
					target = "攻撃してきた艦艇";
					break;
				case (int)BattleLogicSkillManager.TargetTypeEnum.Airplane:
					target = "攻撃してきた艦載機";
					break;
				case (int)BattleLogicSkillManager.TargetTypeEnum.AllCategory:
					target = "水上艦";
					break;
				case (int)BattleLogicSkillManager.TargetTypeEnum.AllSS:
					target = "潜水艦";
					break;
			}
			// Any quantity other than 1, including 0, uses the "up to N ships" form.
			switch ( shipSkillData.EffectQuantity )
			{
				case 1:
					quantityStr = "単体";
					break;
				default:
					quantityStr = string.Format ( "最大{0}隻", shipSkillData.EffectQuantity );
					break;
			}

			switch ( shipSkillData.AttackType )
			{
				case (int)SDAttackType.Cannon:
					attackTypeStr = "砲撃";
					break;
				case (int)SDAttackType.Torpedo:
					attackTypeStr = "雷撃";
					break;
				case (int)SDAttackType.Airplane:
					attackTypeStr = "艦載機爆撃";
					break;
				case (int)SDAttackType.DepthCharge:
					attackTypeStr = "爆雷";
					break;
			}

			// EffectValue is stored at ten times the percent, and integer division drops the rest:
			// 1505 shows as 150. Target AllSS, quantity 3, value 1200 and DepthCharge give
			// 潜水艦最大3隻に威力120％の爆雷. Unmatched target or attack types leave their parts empty.
			return string.Format ( "{0}{1}に威力{2}％の{3}" , target, quantityStr, shipSkillData.EffectValue / 10, attackTypeStr );
		}

		/// <summary>
		/// カウンター情報
		/// </summary>
		public class InvokedCounterData
		{
			/// <summary>
			/// Result of ProcessCounterAttack. MasterId points back to the skill master row that
			/// caused the counter.
			/// </summary>
			public BattleSDActionType SDActionType { get; set; }
			public int CounterEffectValue { get; set; }
			public int MasterId { get; set; }
			public int EffectType { get; set; }
			public int Level { get; set; }
			public int CrewId { get; set; }
			public int SkillVoiceId { get; set; }
			public int UiEffectId { get; set; }
		}
	}
}
