/*
 * Turns battle script records into lists of rich-text log lines for the post-battle explanation.
 * Each public static method reads one script and formats ship names through GetShipExpression,
 * blue for the player's side and red otherwise. Crew and ship skill names are looked up through
 * BattleLogicMasterModel.Instance. Every call builds and returns a new list and keeps no state, so
 * the methods can be called in any order; a skill id that finds no master leaves its line out.
 */
using System.Collections.Generic;
using UnityEngine;
using Marine.Battle.Script;
using Marine.Battle.Logic;

namespace Marine.Battle
{
	//-------------------------------------------
	/// <summary>
	/// 戦闘後解説ログを生成する
	/// </summary>
	//-------------------------------------------
	public class BattleLogManager : SingletonClass<BattleLogManager>
	{
		//-------------------------------------------
		/// <summary>
		/// 艦名の表示用文字列を生成する
		/// </summary>
		//-------------------------------------------
		private static string GetShipExpression(bool isPlayer, BattleLogicShipData shipData)
		{
			// A null ship yields an empty string, so the format calls below still run and print
			// nothing in the ship's place.
			if (shipData == null)
			{
				return string.Empty;
			}

			if (isPlayer)
			{
				// The color tags are rich-text markup; player ships use the same fixed blue as the
				// favourable approach and air lines.
				return string.Format("<color=#1C98FF>{0}</color>", shipData.Name);
			}
			else
			{
				return string.Format("<color=red>{0}</color>", shipData.Name);
			}
		}

		//-------------------------------------------
		/// <summary>
		/// 交戦形態と航空優勢の解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetEngageTypeAndAirSuperiorityLogList(BattleEntryPhaseScript script)
		{
			// Each switch adds at most one line, so the list holds zero to two entries; enum
			// values not listed add nothing.
			List<string> retList = new List<string>();

			//交戦形態
			switch (script.BattleApproachType)
			{
				case BattleApproachType.Parallel1:
					retList.Add("<color=#1C98FF>同航戦　-ダメージ増加小-</color>");
					break;

				case BattleApproachType.Reverse1:
					retList.Add("反航戦　-ダメージ補正なし-");
					break;

				case BattleApproachType.TAdvantage1:
					retList.Add("<color=#1C98FF>丁字戦(有利)　-ダメージ増加大-</color>");
					break;

				case BattleApproachType.TDisadvantage1:
					retList.Add("<color=red>丁字戦(不利)　-ダメージ減少小-</color>");
					break;
			}

			//航空優勢
			switch (script.BattleAirSuperiorityType)
			{
				case BattleAirSuperiorityType.VeryHigh:
					retList.Add("<color=#1C98FF>制空権確保　-航空攻撃・防空効果　増加大-</color>");
					break;

				case BattleAirSuperiorityType.High:
					retList.Add("<color=#1C98FF>制空優勢　-航空攻撃・防空効果　増加小-</color>");
					break;

				case BattleAirSuperiorityType.Normal:
					retList.Add("制空権均衡　-航空攻撃・防空効果　補正なし-");
					break;

				case BattleAirSuperiorityType.Low:
					retList.Add("<color=red>制空権喪失　-航空攻撃・防空効果　減少小-</color>");
					break;

				case BattleAirSuperiorityType.VeryLow:
					retList.Add("<color=red>制空権喪失　-航空攻撃・防空効果　減少大-</color>");
					break;
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 自艦攻撃型の技能ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetBoostSkillLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			// Only the crew skill name is logged; if no master matches CrewSkillId, the list comes
			// back empty.
			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			BattleLogicMasterModel.CrewSkillMaster crewSkillMaster =
				BattleLogicMasterModel.Instance.GetCrewSkillMasterById(script.CrewSkillId);

			if (crewSkillMaster != null)
			{
				string str = string.Format("{0}が技能「{1}」を使用", actorShipExpression, crewSkillMaster.Name);
				retList.Add(str);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 通常攻撃の戦技ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetAttackLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);
			// Passing the negated flag colours the target for the opposite side, so on a player
			// attack the target shows in red.
			string targetShipExpression = GetShipExpression(!script.IsPlayerAction, script.TargetShip);

			//戦技発動
			BattleLogicMasterModel.ShipSkillMaster shipSkillMaster =
				BattleLogicMasterModel.Instance.GetShipSkillMasterById(script.ShipSkillId);

			// The announcement needs both a matching master and IsFirstScriptInSame; the damage
			// line below is added either way.
			if (shipSkillMaster != null
				&& script.IsFirstScriptInSame
				)
			{
				string str = string.Format("{0}が戦技「{1}」を発動", actorShipExpression, shipSkillMaster.Name);
				retList.Add(str);
			}

			//ダメージ
			string damageStr = script.IsMiss ? "ミス！" : string.Format("{0}のダメージ！", script.Damage);
			string str03 = string.Format("{0}が{1}に攻撃！{2}", actorShipExpression, targetShipExpression, damageStr);
			retList.Add(str03);

			//対象艦の戦技発動
			if (script.CounterShipSkillId > 0)
			{
				BattleLogicMasterModel.ShipSkillMaster shipSkillMaster2 =
					BattleLogicMasterModel.Instance.GetShipSkillMasterById(script.CounterShipSkillId);

				if (shipSkillMaster2 != null)
				{
					string str = string.Format("{0}が戦技「{1}」を発動", targetShipExpression, shipSkillMaster2.Name);
					retList.Add(str);
				}
			}

			//撃墜機数
			if (script.AirplaneCrashCount > 0)
			{
				// Subtracts the crash count from the actor's AirplaneQuantity; with 30 aircraft
				// and 4 shot down, the line shows 4 shot down and 26 left. ActorShip is
				// dereferenced here and must not be null.
				int airplaneOriginalQuantity = script.ActorShip.AirplaneQuantity - script.AirplaneCrashCount;

				string str = string.Format("{0}の航空機が{1}機撃墜！残機：{2}", actorShipExpression, script.AirplaneCrashCount, airplaneOriginalQuantity);
				retList.Add(str);
			}

			//対象艦の損傷
			switch (script.TargetUIEffectType)
			{
				case BattleUIEffectType.Broken:
					string str = string.Format("{0}が破損", targetShipExpression);
					retList.Add(str);
					break;

				case BattleUIEffectType.FireSpread:
					string str2 = string.Format("{0}が延焼", targetShipExpression);
					retList.Add(str2);
					break;
			}

			//対象艦の撃破
			if (script.Damage > 0
				&& !script.TargetShip.IsAlive()
				)
			{
				string str = string.Format("{0}、{1}を撃破！", actorShipExpression, targetShipExpression);
				retList.Add(str);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 回復技能の解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetHealSkillLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			BattleLogicMasterModel.CrewSkillMaster crewSkillMaster =
				BattleLogicMasterModel.Instance.GetCrewSkillMasterById(script.CrewSkillId);

			if (crewSkillMaster != null)
			{
				// The script's Heal value is inserted as the amount recovered.
				string str = string.Format("{0}が技能「{1}」を使用！{2}回復！", actorShipExpression, crewSkillMaster.Name, script.Heal);
				retList.Add(str);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 状態異常回復技能の解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetHealSickSkillLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			BattleLogicMasterModel.CrewSkillMaster crewSkillMaster =
				BattleLogicMasterModel.Instance.GetCrewSkillMasterById(script.CrewSkillId);

			if (crewSkillMaster != null)
			{
				// Same lookup as the other skill logs, but the message is fixed and carries no
				// amount.
				string str = string.Format("{0}が技能「{1}」を使用！状態異常回復！", actorShipExpression, crewSkillMaster.Name);
				retList.Add(str);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 撃沈回避の技能解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetSurviveSkillLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			BattleLogicMasterModel.CrewSkillMaster crewSkillMaster =
				BattleLogicMasterModel.Instance.GetCrewSkillMasterById(script.CrewSkillId);

			if (crewSkillMaster != null)
			{
				string str = string.Format("{0}が技能「{1}」を使用！撃沈を回避！", actorShipExpression, crewSkillMaster.Name);
				retList.Add(str);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 状態異常まわりの解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetSickDamageLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			// The fire-damage line is added unconditionally, even when Damage is 0; here the actor
			// is the ship taking the damage.
			string str = string.Format("{0}が{1}の延焼ダメージ！", actorShipExpression, script.Damage);
			retList.Add(str);

			//対象艦の撃破
			if (script.Damage > 0
				&& !script.ActorShip.IsAlive()
				)
			{
				string str2 = string.Format("{0}が撃沈", actorShipExpression);
				retList.Add(str2);
			}

			return retList;
		}

		//-------------------------------------------
		/// <summary>
		/// 状態異常AUTO回復まわりの解説ログを生成する
		/// </summary>
		//-------------------------------------------
		public static List<string> GetAutoHealSickSkillLogList(BattlePhaseScript script)
		{
			List<string> retList = new List<string>();

			string actorShipExpression = GetShipExpression(script.IsPlayerAction, script.ActorShip);

			// No master lookup is made, so this list always holds exactly one line.
			string str = string.Format("{0}の状態異常が回復！", actorShipExpression);
			retList.Add(str);

			return retList;
		}
	}
}
