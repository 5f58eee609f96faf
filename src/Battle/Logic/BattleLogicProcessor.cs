/*
 * Simulates a whole naval battle from the player, enemy and field data held by the BattleModel
 * singleton, and records every visible step as a BattlePhaseScript in one ordered list for
 * playback. Execute is the only entry point: it builds logic ships for both fleets and, unless
 * entryType is 1, runs a pre-emptive strike phase. It then runs up to three day turns of boost
 * skills, attacks in speed order and end-of-turn status effects, and finally post-processes the
 * scripts and judges the result. ProcessAttack and ProcessCounterAttack share the fleet lists, the
 * script list and the defeated-enemy list, and some steps patch the script most recently appended.
 * Outcome, quota flags, MVP and defeated enemies are exposed through read-only properties once
 * Execute returns.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Marine.Battle.Script;

namespace Marine.Battle.Logic
{
	/// <summary>
	/// 戦闘処理総合クラス
	/// </summary>
	public class BattleLogicProcessor
	{
		/// <summary> 味方艦隊 </summary>
		private List<BattleLogicShipData> playerShipDataList = null;

		/// <summary> 敵艦隊 </summary>
		private List<BattleLogicShipData> enemyShipDataList = null;
		
		/// <summary> 戦闘スクリプトリスト </summary>
		private List<BattlePhaseScript> scriptBaseList = null;

		/// <summary> 戦闘結果 </summary>
		private bool isWon = false;

		/// <summary> 達成条件 </summary>
		private bool[] isQuotaArray = new bool[5];

		/// <summary> 撃破した敵 </summary>
		private List<int> defeatedEnemySlotList = new List<int>();

		/// <summary> 撃破数最多 </summary>
		private int mvpShipIndex = -1;

		/// <summary> 撃破数最多(味方) </summary>
		private bool isMvpPlayer = true;

		/// <summary> デバッグ文字列 </summary>
		private string debugString = null;

		/// <summary> 戦闘スクリプトリスト </summary>
		public List<BattlePhaseScript> ScriptBaseList
		{
			// Returns the live list, not a copy; it stays null until Execute has run.
			get { return scriptBaseList; }
		}

		/// <summary> 戦闘結果 </summary>
		public bool IsWon
		{
			// Stays false until JudgeBattleResult sets it at the end of Execute, unless
			// SetResultAsDebug overrides it.
			get { return isWon; }
		}

		/// <summary> 達成条件 </summary>
		public bool[] IsQuotaArray
		{
			// Returns the array itself, so callers can change it. Only JudgeBattleResult sets
			// flags, and only on a win; a loss leaves the array as it was, which is all false on a
			// fresh instance.
			get { return isQuotaArray; }
		}

		/// <summary> 撃破した敵 </summary>
		public List<int> DefeatedEnemySlotList
		{
			// Holds the enemy Index values appended when a regular-turn attack or a counter attack
			// leaves an enemy dead. Pre-emptive kills are not added, and Execute never clears the
			// list.
			get { return defeatedEnemySlotList; }
		}

		/// <summary> 撃破数最多 </summary>
		public int MvpShipIndex
		{
			// Holds -1 until the result is judged. After a win it is a position in the player
			// list; after a loss it is a position in the enemy list.
			get { return mvpShipIndex; }
		}

		/// <summary> 撃破数最多(味方) </summary>
		public bool IsMvpPlayer
		{
			get { return isMvpPlayer; }
		}

		/// <summary>
		/// 戦闘シミュレートを実行する
		/// </summary>
		/// <param name="randomSeed">ランダム要素を固定する場合はランダムSeedを渡す</param>
		public void Execute(int randomSeed)
		{
			// Called first, before any ship data is built or any skill is judged in this run.
			BattleLogicCrewSkillManager.Init();
			if (SingletonClass<BattleLogicMasterModel>.Instance.IsDataLoadRequired)
			{
				SingletonClass<BattleLogicMasterModel>.Instance.SetMasterDataFromAPI(SingletonClass<BattleModel>.Instance.BattleMasterData);
			}

			// A seed of 0 leaves UnityEngine.Random in its current state. Any other value reseeds
			// it, so the damage spreads drawn through UnityEngine.Random start from a fixed state.
			if (randomSeed != 0)
			{
				UnityEngine.Random.InitState(randomSeed);
			}
		
			// Apart from the seed, all battle input is read from the BattleModel singleton.
			VELBEVEX.Network.CommonBattle.PlayerData playerData = SingletonClass<BattleModel>.Instance.BattlePlayerData;
			VELBEVEX.Network.CommonBattle.EnemyData enemyData = SingletonClass<BattleModel>.Instance.BattleEnemyData;
			VELBEVEX.Network.CommonBattle.FieldData fieldData = SingletonClass<BattleModel>.Instance.BattleFieldData;

			// Both fleet lists are rebuilt on every call. The defeated-enemy list and the quota
			// array are not reset here.
			playerShipDataList = new List<BattleLogicShipData>();
			enemyShipDataList = new List<BattleLogicShipData>();

			// 艦隊初期化
			foreach (VELBEVEX.Network.CommonBattle.PlayerData.ShipData shipData in playerData.ShipList)
			{
				BattleLogicShipData logicShipData = new BattleLogicShipData(shipData);
				playerShipDataList.Add(logicShipData);
				// Writes each ship's starting state to the debug output as it is created.
				logicShipData.OutputDebugString(true);
			}

			foreach (VELBEVEX.Network.CommonBattle.EnemyData.ShipData shipData in enemyData.ShipList)
			{
				BattleLogicShipData logicShipData = new BattleLogicShipData(shipData);
				enemyShipDataList.Add(logicShipData);
				logicShipData.OutputDebugString(true);
			}
			
			// Field values are read once into locals and passed down every attack call. The
			// multipliers are per-mille, so 1000 leaves a value unchanged, and the engage and air
			// rates are given from the player side.
			int entryType = fieldData.EntryType;
			int engageTypeAttackRate = fieldData.EngageType.AttackRate;
			int airSuperiorityTypeAttackRate = fieldData.AirSuperiorityType.AttackRate;
			int airSuperiorityTypeCrashJudgeValue = fieldData.AirSuperiorityType.CrashJudgeValue;
			int airSuperiorityTypeCrashJudgeValueEnemy = fieldData.AirSuperiorityType.CrashJudgeValueEnemy;
			int cannonHitRateDown = fieldData.CannonHitrateDown;
			int torpedoHitRateDown = fieldData.TorpedoHitrateDown;
			int criticalDamageRate = SingletonClass<BattleLogicMasterModel>.Instance.CriticalDamageRate;
			int fieldTimeType = fieldData.TimeType;

			// 表情変更等に使う情報を記録しておく
			SingletonClass<BattleModel>.Instance.SetPlayerAndEnemyFixedShipList(playerShipDataList, enemyShipDataList);

			// 戦闘シーンリスト参照
			scriptBaseList = new List<BattlePhaseScript>();

			//===================================
			// 戦闘ロジック
			//===================================

			// 第一艦隊攻撃処理
			if (entryType != 1) // 第一艦隊決戦では先制攻撃無し
			{
				List<BattleLogicShipData> firstAttackShipOrderedList = GetOrderedBattleLogicShipDataList(entryType);
				// This value is passed as the turn, so pre-emptive scripts carry turn 0 and are
				// never chosen for cut scenes, which only scan turns 1 to 3.
				int firstAttackIndex = 0;

				foreach (BattleLogicShipData firstAttackShip in firstAttackShipOrderedList)
				{
					// Enemy attackers get these rates mirrored around 1000; see
					// GetFleetEngageTypeRate.
					int entryAttackRate = GetFleetEngageTypeRate(firstAttackShip, engageTypeAttackRate);
					int airAttackRate = GetFleetAirSuperiorityRate(firstAttackShip, airSuperiorityTypeAttackRate);
					// With isFirstAttack set, no ship skill is tried. Airplane losses, counters
					// and kill recording are skipped as well.
					ProcessAttack(firstAttackIndex, firstAttackShip, entryAttackRate, airAttackRate, criticalDamageRate, airSuperiorityTypeCrashJudgeValue, airSuperiorityTypeCrashJudgeValueEnemy,
									cannonHitRateDown, torpedoHitRateDown, fieldTimeType, isFirstAttack: true);
				}
			}
			
			// 昼戦ターン処理
			for (int turn = 1; turn <= 3; turn++)
			{
				// Checked before each turn as well as after it, so a pre-emptive strike that wipes
				// out a fleet skips all day turns.
				if (playerShipDataList.Where(x => x.IsAlive()).Count() == 0 ||
					enemyShipDataList.Where(x => x.IsAlive()).Count() == 0)
				{
					break;
				}

				BattlePhaseScript actionScript;
				
				// ターン開始
				actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList); 
				// Each turn begins with a type-0 marker script.
				actionScript.SetSwitchParameters();
				scriptBaseList.Add(actionScript);

				// 【自動発動】
				foreach (BattleLogicShipData playerShip in playerShipDataList.Where(x => x.IsAlive()))
				{
					// Counts 1, 2, ... across the skills of one ship in this turn and is passed as
					// sameShipCounter.
					int boostIndex = 1;
					// Heal skills become heal scripts that carry EffectValue; every other invoked
					// skill becomes a boost script. All player ships are handled before any enemy
					// ship.
					List<BattleLogicCrewSkillManager.InvokedCrewSkillData> playerCrewBoostResultList = BattleLogicCrewSkillManager.JudgeBoostSkillInvoke(playerShip);
					foreach (BattleLogicCrewSkillManager.InvokedCrewSkillData invokedCrewSkillData in playerCrewBoostResultList)
					{
						if (invokedCrewSkillData.EffectType == BattleLogicSkillManager.EffectTypeEnum.Heal)
						{
							actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
							actionScript.SetHealActionParameters(
								isPlayer: true, actorId: playerShip.Index,
								crewSkillId: invokedCrewSkillData.SkillId, crewSkillUseCrewId: invokedCrewSkillData.CrewId,
								heal: invokedCrewSkillData.EffectValue,
								sameShipCounter: boostIndex++);
						}
						else
						{
							actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
							actionScript.SetBoostActionParameters(
								isPlayer: true, actorId: playerShip.Index,
								crewSkillId: invokedCrewSkillData.SkillId, crewSkillUseCrewId: invokedCrewSkillData.CrewId,
								sameShipCounter: boostIndex++);
						}
						scriptBaseList.Add(actionScript);
					}
				}

				foreach (BattleLogicShipData enemyShip in enemyShipDataList.Where(x => x.IsAlive()))
				{
					int boostIndex = 1;
					List<BattleLogicCrewSkillManager.InvokedCrewSkillData> enemyCrewBoostResultList = BattleLogicCrewSkillManager.JudgeBoostSkillInvoke(enemyShip);
					foreach (BattleLogicCrewSkillManager.InvokedCrewSkillData invokedCrewSkillData in enemyCrewBoostResultList)
					{
						if (invokedCrewSkillData.EffectType == BattleLogicSkillManager.EffectTypeEnum.Heal)
						{
							actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
							actionScript.SetHealActionParameters(
								isPlayer: false, actorId: enemyShip.Index,
								crewSkillId: invokedCrewSkillData.SkillId, crewSkillUseCrewId: invokedCrewSkillData.CrewId,
								heal: invokedCrewSkillData.EffectValue,
								sameShipCounter: boostIndex++);
						}
						else
						{
							actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
							actionScript.SetBoostActionParameters(
								isPlayer: false, actorId: enemyShip.Index,
								crewSkillId: invokedCrewSkillData.SkillId, crewSkillUseCrewId: invokedCrewSkillData.CrewId,
								sameShipCounter: boostIndex++);
						}
						scriptBaseList.Add(actionScript);
					}
				}

				// 通常攻撃処理
				List<BattleLogicShipData> attackShipOrderedList = GetOrderedBattleLogicShipDataList(1);
				// The order is built once from the ships alive at the start of the turn, so ships
				// sunk earlier in the same turn are still listed; this IsAlive check skips them.
				foreach (BattleLogicShipData attackShip in attackShipOrderedList)
				{
					if (attackShip.IsAlive())
					{
						int entryAttackRate = GetFleetEngageTypeRate(attackShip, engageTypeAttackRate);
						int airAttackRate = GetFleetAirSuperiorityRate(attackShip, airSuperiorityTypeAttackRate);
						ProcessAttack(turn, attackShip, entryAttackRate, airAttackRate, criticalDamageRate, airSuperiorityTypeCrashJudgeValue, airSuperiorityTypeCrashJudgeValueEnemy,
										cannonHitRateDown, torpedoHitRateDown, fieldTimeType);
					}
				}

				// ターン終了：状態異常等
				foreach (BattleLogicShipData playerShip in playerShipDataList.Where(x => x.IsAlive()))
				{
					// DecrementRestTurn returns this turn's end effects for the ship. One script
					// is appended per effect; types other than AutoHealSick and SickDamage get a
					// script with only its constructor values.
					List<BattleLogicShipData.TurnEndEffectData> turnEndEffectData = playerShip.DecrementRestTurn();
					foreach (BattleLogicShipData.TurnEndEffectData t in turnEndEffectData)
					{
						if (t.SDActionType == BattleSDActionType.AutoHealSick)
						{
							playerShip.GetDamage(0); // ダメージ0を通して状態異常だけ解除
						}

						actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
						if (t.SDActionType == BattleSDActionType.AutoHealSick)
						{
							actionScript.SetAutoHealSickActionParameters(true, playerShip.Index);
						}
						else if (t.SDActionType == BattleSDActionType.SickDamage)
						{
							actionScript.SetSickDamageActionParameters(true, playerShip.Index, t.Damage);
						}
						scriptBaseList.Add(actionScript);
					}
				}

				foreach (BattleLogicShipData enemyShip in enemyShipDataList.Where(x => x.IsAlive()))
				{
					List<BattleLogicShipData.TurnEndEffectData> turnEndEffectData = enemyShip.DecrementRestTurn();
					foreach (BattleLogicShipData.TurnEndEffectData t in turnEndEffectData)
					{
						if (t.SDActionType == BattleSDActionType.AutoHealSick)
						{
							enemyShip.GetDamage(0); // ダメージ0を通して状態異常だけ解除
						}

						actionScript = new BattlePhaseScript(0, turn, playerShipDataList, enemyShipDataList);
						if (t.SDActionType == BattleSDActionType.AutoHealSick)
						{
							actionScript.SetAutoHealSickActionParameters(false, enemyShip.Index);
						}
						else if (t.SDActionType == BattleSDActionType.SickDamage)
						{
							actionScript.SetSickDamageActionParameters(false, enemyShip.Index, t.Damage);
						}
						scriptBaseList.Add(actionScript);
					}
				}

				// ターン終了時の生死チェック
				int remainPlayerShipCount = playerShipDataList.Where(x => x.IsAlive()).Count();
				int remainEnemyShipCount = enemyShipDataList.Where(x => x.IsAlive()).Count();
				// Logs the surviving ship count of each side at turn end.
				VELBEVEX.LHDebug.Log(string.Format("■ターン終了時残存艦数　Player:{0} enemy:{1}", remainPlayerShipCount, remainEnemyShipCount));

				// Without a wipe-out the loop always runs all three turns.
				if (remainPlayerShipCount == 0 || remainEnemyShipCount == 0)
				{
					break;
				}
			}

			// These three steps only read or adjust the finished script list. JudgeBattleResult
			// must come last because it reads the final script.
			SelectAndSetLargeDamageNumber();
			SelectAndSetCutSceneType();
			JudgeBattleResult();
		}


		#region 戦闘ロジック

		/// <summary>
		/// 攻撃艦の攻撃シミュレートを実行する
		/// </summary>
		void ProcessAttack(int turn, BattleLogicShipData actorShip,
			int engageTypeRate, int airSuperityRate, int criticalDamageRate, int crashJudgeValue, int crashJudgeValueEnemy, int cannonHitRateDown, int torpedoHitRateDown, int fieldTimeType, bool isFirstAttack = false)
		{
			// 行動不能な場合は何もしない
			if (!actorShip.IsAttackable())
			{
				return;
			}

			// 対象艦一覧取得
			List<BattleLogicShipData> targetShipList = actorShip.IsPlayer ? enemyShipDataList : playerShipDataList;

			// Below the guard, the attack goes on in this order: choose a ship skill (regular
			// turns only) and its targets, or fall back to a single plain target. Then, for each
			// target, roll hit, damage, fire or break and consecutive hits. Outside the
			// pre-emptive phase, airplane losses and the target's counter or survival follow.
			List<BattleLogicShipData> attackTargetShipList = null;
			BattleLogicShipData.ShipSkillData shipSkillData = null;
			BattleLogicMasterModel.ShipSkillMaster attackSkill = null;
			int attackType = 0;

			if (!isFirstAttack)
			{
				// 艦スキルを攻撃に使う場合はスキルを優先
				shipSkillData = BattleLogicShipSkillManager.JudgeAttackSkillInvoke(actorShip, targetShipList);
			}

			if (shipSkillData != null)
			{
				// スキル発動の場合

				attackSkill = SingletonClass<BattleLogicMasterModel>.Instance.GetShipSkillMasterById(shipSkillData.MasterId);
				// The skill master's Target and EffectQuantity pick the targets.
				attackTargetShipList = BattleLogicShipSkillManager.GetAttackTargetShipList(actorShip, targetShipList, attackSkill.Target, attackSkill.EffectQuantity);
				attackType = attackSkill.AttackType;

				// スキル攻撃を受けられない艦艇の場合
				attackTargetShipList.RemoveAll(x => actorShip.GetAttackType(x, attackSkill.AttackType) == BattleSDAttackType.None);

				// 攻撃対象がいなくなった場合はスキルの対象者いない処理ではなく最終対象者を単艦攻撃する
				if (attackTargetShipList.Count == 0)
				{
					// Falls back to the same selection used for a plain attack, with attackType 0
					// and no skill, so no skill multiplier or skill id applies.
					attackTargetShipList = BattleLogicShipSkillManager.GetAttackTargetShipList(actorShip, targetShipList, 4, 1);
					attackType = 0;
					shipSkillData = null;
					attackSkill = null;
				}
			}
			else
			{
				attackTargetShipList = BattleLogicShipSkillManager.GetAttackTargetShipList(actorShip, targetShipList, 4, 1);
			}

			// 対象者がいない場合
			if (attackTargetShipList.Count == 0)
			{
				// Nothing is scripted when no target remains.
				return;
			}

			// 艦船スキル・汎用スキル計算
			int attackTargetCount = 0;
			// attackTargetCount becomes the 1-based position of the current target, and
			// attackableCount is the total; both go into each hit script.
			int attackableCount = attackTargetShipList.Count;

			foreach (var targetShip in attackTargetShipList)
			{
				// 攻撃艦が撃沈された場合は終了
				if (!actorShip.IsAlive()) { break; }

				attackTargetCount++;
				int logicValue = 0;

				// 交戦形態命中回避補正
				BattleSDAttackType BattleSDAttackType = actorShip.GetAttackType(targetShip, attackType);
				// The field's hit-rate penalty applies only to cannon and torpedo attacks.
				int fieldHitrateDown = 0;
				if (BattleSDAttackType == BattleSDAttackType.Cannon) { fieldHitrateDown = cannonHitRateDown; }
				else if (BattleSDAttackType == BattleSDAttackType.Torpedo) { fieldHitrateDown = torpedoHitRateDown; }

				// 敵味方命中判定処理
				bool isAttackHit = JudgeAttackHit(actorShip, targetShip, BattleSDAttackType, fieldHitrateDown, fieldTimeType);
				
				// クリティカル判定
				bool isCritical = false;
				
				// 燃焼・浸水判定
				BattleUIEffectType subEffectType = BattleUIEffectType.None;
				
				// 反撃攻撃時のアクションタイプ
				BattleSDActionType counterActionType = BattleSDActionType.Attack;

				// 通常攻撃処理・命中したか否かによらず最終計算は行う
				if (isAttackHit)
				{
					//実戦値 = 攻撃側火力の基礎値（交戦形態などの補正や、装備ボーナスを加えても良い） - 防御側の装甲の一部
					int basePower = actorShip.GetBasicPower(BattleSDAttackType, engageTypeRate, airSuperityRate);
					// Integer maths truncates at each step. For example, power 120 against defence
					// 50 gives 120-25=95; a correction of 1100 gives 104; a skill value of 1500
					// gives 156; a critical rate of 1500 gives 234.
					logicValue = basePower - (targetShip.UpdatedDefence / 2);

					// 最低ダメージ保障
					if(logicValue <= 0) { logicValue = 1; }

					// キャップ無し補正を乗算
					int correctionRate = actorShip.GetCategoryShipCorrectionRate(targetShip);
					// Per-mille category multiplier with no upper cap.
					logicValue = logicValue * correctionRate / 1000;

					// 艦船スキルによる補正を乗算
					if (attackSkill != null) { logicValue = logicValue * attackSkill.EffectValue / 1000; }

					// クリティカル判定
					isCritical = JudgeCritical(actorShip, targetShip, BattleSDAttackType);
					if (isCritical) { logicValue = logicValue * criticalDamageRate / 1000; }
					
					// 燃焼・浸水判定
					if (BattleLogicPartsManager.JudgeFireOccured(actorShip, targetShip))
					{
						// If both fire and break occur, subEffectType ends as Broken because it is
						// set second.
						targetShip.AddSickData(99, BattleLogicSkillManager.EffectTypeEnum.Firespread);
						subEffectType = BattleUIEffectType.FireSpread;
					}

					if (BattleLogicPartsManager.JudgeBreakOccured(actorShip, targetShip))
					{
						targetShip.AddSickData(99, BattleLogicSkillManager.EffectTypeEnum.Break);
						subEffectType = BattleUIEffectType.Broken;
					}
				}

				// 同一艦に対する追加命中回数・装備スキル補正を計算
				int additionalHitCount = 1;
				// Each consecutive-attack effect adds one hit and adds its EffectValue to the
				// per-mille rate. For example, one cannon effect of 200 gives 2 hits at 1200, so
				// logicValue 100 becomes 100*1200/1000/2=60 per hit, 120 in total.
				int additionalHitRate = 1000;

				if (BattleSDAttackType == BattleSDAttackType.Cannon)
				{
					var consecutiveCannonAttackEffectList = BattleLogicPartsManager.GetConsecutiveCannonAttackSkillEffectList(actorShip);
					foreach (var s in consecutiveCannonAttackEffectList)
					{
						additionalHitCount++;
						additionalHitRate += s.EffectValue;
					}
				}
				if (BattleSDAttackType == BattleSDAttackType.Torpedo)
				{
					var consecutiveTorpedoAttackEffectList = BattleLogicPartsManager.GetConsecutiveTorpedoAttackSkillEffectList(actorShip);
					foreach (var s in consecutiveTorpedoAttackEffectList)
					{
						additionalHitCount++;
						additionalHitRate += s.EffectValue;
					}
				}
				if (BattleSDAttackType == BattleSDAttackType.AirplaneBomb)
				{
					var consecutiveAirplaneBombAttackEffectList = BattleLogicPartsManager.GetConsecutiveAirplaneAttackSkillEffectList(actorShip);
					foreach (var s in consecutiveAirplaneBombAttackEffectList)
					{
						additionalHitCount++;
						additionalHitRate += s.EffectValue;
					}
				}

				// 複数回連続攻撃アニメ用
				int additionalHitPlayIndex = 1;

				// ダメージを算出し対象艦へ適用する
				for (int additionalIndex = 0; additionalIndex < additionalHitCount; additionalIndex++)
				{
					// Remaining hits stop once the target has sunk.
					if (!targetShip.IsAlive()) { break; }

					additionalHitPlayIndex = additionalIndex + 1;

					int calcLogicValue = logicValue * additionalHitRate / 1000 / additionalHitCount;

					// バトルオペレーションダメージ係数を乗算
					calcLogicValue = calcLogicValue * BattleDefine.BATTLE_DAMAGE_RATE + UnityEngine.Random.Range(-BattleDefine.BATTLE_DAMAGE_RATE / 2, BattleDefine.BATTLE_DAMAGE_RATE / 2);
					// The floor of 1 means a hit always deals damage; a miss reaches this line
					// with logicValue 0 and is then forced back to 0.
					calcLogicValue = Mathf.Clamp(calcLogicValue, 1, 9999999);

					// ミス時はダメージを0にする
					if (!isAttackHit) { calcLogicValue = 0; }
					
					// The damage returned by GetDamage is added to the attacker's contribution,
					// which later decides the MVP.
					int respDamage = (int)targetShip.GetDamage(calcLogicValue);
					actorShip.AddContribution(respDamage);
					
					// 戦闘スクリプト作成
					var scriptBase = new BattlePhaseScript(1, turn, playerShipDataList, enemyShipDataList);
					// The miss flag is the inverse of the hit roll, and the skill id is 0 when no
					// ship skill was used.
					scriptBase.SetAttackActionParameters(actorShip.IsPlayer, actorShip.Index, BattleSDAttackType, targetShip.Index, !isAttackHit, isCritical, false,
						shipSkillData != null ? shipSkillData.MasterId : 0, calcLogicValue, attackTargetCount, attackableCount,
						additionalHitPlayIndex, additionalHitCount, subEffectType, 0);
					scriptBaseList.Add(scriptBase);
				}

				//---------------------------------------------
				// 先制攻撃の場合、ここから先の処理は無し
				//---------------------------------------------
				if (!isFirstAttack)
				{
					// 艦載機による攻撃は反撃と状態異常側に行く前に対象側へダメージ判定を行う
					int crashAirplaneCount = 0;
					BattleLogicShipSkillManager.InvokedCounterData shipCounterData = null;
					BattleLogicCrewSkillManager.InvokedCounterData crewCounterData = null;

					// JudgeAirplaneCrash returns 0 unless the attacker is a carrier with planes
					// left. The crash bonus is chosen by the attacker's side.
					crashAirplaneCount = JudgeAirplaneCrash(actorShip, targetShip, actorShip.IsPlayer ? crashJudgeValue : crashJudgeValueEnemy);
					if (crashAirplaneCount > 0)
					{
						// crashAirplaneCountが0以上の場合はAirの攻撃のはずなのでCountを数える(Count数は対空にも使用する)
						var script = scriptBaseList.Last();
						// Last() is the most recently appended script, which is this target's
						// final hit whenever the hit loop added one.
						script.AirplaneCrashCount = crashAirplaneCount;

						actorShip.DecreaseAirplaneCount(crashAirplaneCount);
					}

					// 生存した場合は反撃
					if (!targetShip.IsAlive())
					{
						// A sunk target may be saved by a crew survive counter. In that case its
						// last hit script is marked survived and a heal script with value 1
						// follows it.
						crewCounterData = BattleLogicCrewSkillManager.ProcessSurviveCounter(targetShip, turn);
						if (crewCounterData != null)
						{
							// 生存処理を追加する
							var scriptLast = scriptBaseList.Last();
							scriptLast.SetAsSurvived();
						
							var script = new BattlePhaseScript(1, turn, playerShipDataList, enemyShipDataList);
							script.SetHealActionParameters(targetShip.IsPlayer, targetShip.Index, crewCounterData.MasterId, crewCounterData.CrewId, 1, 0);
							scriptBaseList.Add(script);
						}

						// 味方が敵を倒した場合に撃破数をカウントアップ
						if (!targetShip.IsPlayer) 
						{ 
							// Enemy kills are recorded by the enemy's Index.
							defeatedEnemySlotList.Add(targetShip.Index); 
						}
					}
					else
					{
						// The ship counter is applied only if the target can still attack;
						// otherwise, or when no ship counter fires, a crew heal counter is tried
						// instead.
						shipCounterData = BattleLogicShipSkillManager.ProcessCounterAttack(targetShip, actorShip, (int)BattleSDAttackType, engageTypeRate, airSuperityRate, actorShip.IsPlayer ? crashJudgeValue : crashJudgeValueEnemy);
						if (shipCounterData != null && targetShip.IsAttackable())
						{
							crashAirplaneCount = shipCounterData.CounterEffectValue;
							counterActionType = shipCounterData.SDActionType;

							if (shipCounterData.SDActionType == BattleSDActionType.AttackCounter)
							{
								// 反撃非対応の場合スキップ
								if (targetShip.IsAttackableToTarget(actorShip))
								{
									// Roles are swapped, so the target attacks the current
									// attacker as a single scripted hit.
									ProcessCounterAttack(turn, targetShip, actorShip, shipCounterData.MasterId, engageTypeRate, airSuperityRate, criticalDamageRate, 
										crashJudgeValue, crashJudgeValueEnemy, cannonHitRateDown, torpedoHitRateDown, fieldTimeType);
								}
							}
							if (shipCounterData.SDActionType == BattleSDActionType.AntiAirCounter)
							{
								// Anti-air kills are added to the crash count already stored on
								// the last script. The cap is the plane count before this attack's
								// losses. For example, AirplaneQuantity 7 after 3 crashed plus a
								// counter of 9 gives 12, capped to 10, and then 7 more are
								// subtracted.
								var script = scriptBaseList.Last();
								int alreadyCrashedCount = script.AirplaneCrashCount;
								script.AirplaneCrashCount += shipCounterData.CounterEffectValue;

								// 撃破処理がかぶってしまった場合は飛行機の数を超えない様に調整
								if (script.AirplaneCrashCount > actorShip.AirplaneQuantity + alreadyCrashedCount)
								{
									script.AirplaneCrashCount = actorShip.AirplaneQuantity + alreadyCrashedCount;
								}

								script.CounterShipSkillId = shipCounterData.MasterId;
								// Only the part added by the counter is subtracted here, since the
								// first crash count was already subtracted above.
								actorShip.DecreaseAirplaneCount(script.AirplaneCrashCount - alreadyCrashedCount);
							}
						}
						else
						{
							// A Heal result scripts a heal of CounterEffectValue; a
							// HealSickCounter result scripts a status cure. Any other result adds
							// no script.
							crewCounterData = BattleLogicCrewSkillManager.ProcessHealCounter(targetShip);
							if (crewCounterData != null)
							{
								if (crewCounterData.SDActionType == BattleSDActionType.Heal)
								{
									var script = new BattlePhaseScript(1, turn, playerShipDataList, enemyShipDataList);
									script.SetHealActionParameters(targetShip.IsPlayer, targetShip.Index, crewCounterData.MasterId, crewCounterData.CrewId, crewCounterData.CounterEffectValue, 0);
									scriptBaseList.Add(script);
								}

								if (crewCounterData.SDActionType == BattleSDActionType.HealSickCounter)
								{
									var script = new BattlePhaseScript(1, turn, playerShipDataList, enemyShipDataList);
									script.SetHealSickCounterActionParameters(targetShip.IsPlayer, targetShip.Index, crewCounterData.MasterId, crewCounterData.CrewId);
									scriptBaseList.Add(script);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// 反撃計算
		/// </summary>
		void ProcessCounterAttack(int turn, BattleLogicShipData actorShip, BattleLogicShipData targetShip, int skillId,
			int engageTypeRate, int airSuperityRate, int criticalDamageRate, int crashJudgeValue, int crashJudgeValueEnemy, 
			int cannonHitRateDown, int torpedoHitRateDown, int fieldTimeType)
		{
			// 近距離戦闘などにより既に攻撃不能状態になった場合は処理を中断する
			if (!targetShip.IsAlive())
			{
				// Nothing is scripted when the original attacker is already gone.
				return;
			}

			// Unlike ProcessAttack, a counter makes exactly one hit and uses no category
			// correction, skill multiplier, fire or break. The damage is not added to the
			// counter-attacker's contribution.
			int logicValue = 0;
			
			// 攻撃時に命中と回避を計算
			// The rates passed in are those of the first attacker's side, so the counter-attacker
			// takes them mirrored around 1000, as GetFleetEngageTypeRate mirrors them for the enemy.
			BattleLogicShipData.AttackInfoStruct attackInfo = actorShip.GetAttackPower(targetShip, 2000 - engageTypeRate, 2000 - airSuperityRate, 0);

			// 狙撃時命中補正
			int fieldHitrateDown = 0;
			// The field's hit-rate penalty again applies only to cannon and torpedo.
			if (attackInfo.SdAttackType == (int)BattleSDAttackType.Cannon) { fieldHitrateDown = cannonHitRateDown; }
			else if (attackInfo.SdAttackType == (int)BattleSDAttackType.Torpedo) { fieldHitrateDown = torpedoHitRateDown; }

			// ダメージ算出
			bool isAttackHit = JudgeAttackHit(actorShip, targetShip, (BattleSDAttackType)attackInfo.SdAttackType, fieldHitrateDown, fieldTimeType);
			bool isCritical = false;
			if (isAttackHit)
			{
				//実戦値 = 攻撃側火力の基礎値（交戦形態などの補正や、装備ボーナスを加えても良い） - 防御側の装甲の一部

				int basePower = attackInfo.AttackPower;
				logicValue = basePower - (targetShip.UpdatedDefence / 2);

				// 最低ダメージ保障
				if (logicValue <= 0) { logicValue = 1; }

				// クリティカル判定
				isCritical = JudgeCritical(actorShip, targetShip, (BattleSDAttackType)attackInfo.SdAttackType);
				if (isCritical) { logicValue = logicValue * criticalDamageRate / 1000; }
				// The clamp comes before the scaling and spread here, so the final value is not
				// clamped again; a miss keeps 0.
				logicValue = Mathf.Clamp(logicValue, 1, 9999999);
				logicValue = logicValue * BattleDefine.BATTLE_DAMAGE_RATE + UnityEngine.Random.Range(-BattleDefine.BATTLE_DAMAGE_RATE / 2, BattleDefine.BATTLE_DAMAGE_RATE / 2);
			}

			// ダメージを適用して対象が倒れた場合は撃破数)
			targetShip.GetDamage(logicValue);
			// Enemies sunk by a player's counter are also recorded as defeated.
			if (!targetShip.IsAlive() && !targetShip.IsPlayer)
			{
				defeatedEnemySlotList.Add(targetShip.Index);
			}

			// The script takes its skill id from the master record found for skillId.
			BattleLogicMasterModel.ShipSkillMaster shipSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipSkillMasterById(skillId);

			var scriptCounter = new BattlePhaseScript(1, turn, playerShipDataList, enemyShipDataList);
			scriptCounter.SetAttackCounterActionParameters(actorShip.IsPlayer, actorShip.Index, (BattleSDAttackType)attackInfo.SdAttackType, targetShip.Index, !isAttackHit, isCritical, false,
													shipSkillMaster.MasterId, logicValue);
			scriptBaseList.Add(scriptCounter);
		}


		#region レート取得

		/// <summary>
		/// 艦隊交戦形態の割合を取得
		/// </summary>
		int GetFleetEngageTypeRate(BattleLogicShipData attackShip, int engageTypeRate)
		{
			if (attackShip.IsPlayer)
			{
				// Player attackers use the field rate as given.
				return engageTypeRate;
			}
			// Mirrors the rate around 1000 for the enemy side; for example, 1200 becomes 800.
			return 2000 - engageTypeRate;
		}

		/// <summary>
		/// 艦隊航空優勢の割合を取得
		/// </summary>
		int GetFleetAirSuperiorityRate(BattleLogicShipData attackShip, int airSuperiorityRate)
		{
			if (attackShip.IsPlayer)
			{
				return airSuperiorityRate;
			}
			// Same mirroring as the engage rate; for example, 900 becomes 1100.
			return 2000 - airSuperiorityRate;
		}

		#endregion


		// 艦隊船種別にソート
		List<BattleLogicShipData> GetOrderedBattleLogicShipDataList(int entryType = 1)
		{
			// 艦隊決戦
			if (entryType == 1)
			{
				// Merges both fleets, so a turn's attacks interleave players and enemies.
				List<BattleLogicShipData> attackShipList = new List<BattleLogicShipData>();
				attackShipList.AddRange(playerShipDataList);
				attackShipList.AddRange(enemyShipDataList);

				// Only living ships are included, with surface ships placed before every
				// submarine. Within each group, faster ships go first; on equal speed players go
				// before enemies (true sorts above false), then lower Index goes first.
				List<BattleLogicShipData> surfaceShipOrderedByAttackList = attackShipList
					.Where(x => !x.IsSubmarine() && x.IsAlive())
					.OrderByDescending(x => x.UpdatedSpeed)
					.ThenByDescending(x => x.IsPlayer)
					.ThenBy(x => x.Index)
					.ToList<BattleLogicShipData>();

				List<BattleLogicShipData> submarineOrderedByAttackList = attackShipList
					.Where(x => x.IsSubmarine() && x.IsAlive())
					.OrderByDescending(x => x.UpdatedSpeed)
					.ThenByDescending(x => x.IsPlayer)
					.ThenBy(x => x.Index)
					.ToList<BattleLogicShipData>();

				List<BattleLogicShipData> shipOrderedByAttackList = new List<BattleLogicShipData>();
				shipOrderedByAttackList.AddRange(surfaceShipOrderedByAttackList);
				shipOrderedByAttackList.AddRange(submarineOrderedByAttackList);

				return shipOrderedByAttackList;
			}
			// 第一艦隊
			else if (entryType == 2)
			{
				// Pre-emptive order for entryType 2: player ships passing IsFirstAttackable,
				// fastest first, with no separate IsAlive filter.
				List<BattleLogicShipData> attackShipList = playerShipDataList
					.Where(x => x.IsFirstAttackable())
					.OrderByDescending(x => x.UpdatedSpeed)
					.ToList<BattleLogicShipData>();
				
				return attackShipList;
			}
			// 第二艦隊
			else if (entryType == 3)
			{
				// Same as above for entryType 3, using the enemy fleet.
				List<BattleLogicShipData> attackShipList = enemyShipDataList
					.Where(x => x.IsFirstAttackable())
					.OrderByDescending(x => x.UpdatedSpeed)
					.ToList<BattleLogicShipData>();
				
				return attackShipList;
			}
			// Any entryType other than 1, 2 or 3 yields null.
			return null;
		}
		
		// 命中回避計算
		bool JudgeAttackHit(BattleLogicShipData attackerShipData, BattleLogicShipData receiverShipData, BattleSDAttackType attackType, int fieldSupplementRate, int fieldTimeType)
		{
			// A higher gap between the attacker's hit and the receiver's speed selects a better
			// row of the hit table.
			int gap = attackerShipData.UpdatedHit - receiverShipData.UpdatedSpeed;
			int judgeValue = 0;
			// Rows are scanned from the highest HitValueMax down, and the first row whose max is
			// below the gap gives the rate. For example, with rows (50, 900) and (0, 700), a gap
			// of 30 takes 700; with no match the value stays 0 until the floor below.
			foreach (BattleLogicMasterModel.HitRateJudge hitRateData in SingletonClass<BattleLogicMasterModel>.Instance.HitRateJudgeList.OrderByDescending(x => x.HitValueMax))
			{
				if (gap > hitRateData.HitValueMax)
				{
					judgeValue = hitRateData.HitRate;
					break;
				}
			}

			// 夜戦命中補正
			int nightHitRateDown = 0;
			// Only fieldTimeType 4 adds the attacker's night-battle hit effects; they are added to
			// the value despite the variable's name.
			if (fieldTimeType == 4)
			{
				var nightBattleHitRateEffectList = BattleLogicPartsManager.GetNightBattleHitRateSkillEffectList(attackerShipData);
				foreach (var s in nightBattleHitRateEffectList)
				{
					nightHitRateDown += s.EffectValue;
				}
			}

			judgeValue = judgeValue - fieldSupplementRate + nightHitRateDown;

			// 装備命中回避補正を加算
			switch (attackType)
			{
				// Equipment hit rate is added for the attacker and evasion is subtracted for the
				// receiver, matched to the attack type; other types get no equipment term.
				case BattleSDAttackType.Cannon:		judgeValue = judgeValue + attackerShipData.CannonHitRate - receiverShipData.CannonAvoidanceRate; break;
				case BattleSDAttackType.Torpedo:	judgeValue = judgeValue + attackerShipData.TorpedoHitRate - receiverShipData.TorpedoAvoidanceRate; break;
				case BattleSDAttackType.AirplaneBomb:	judgeValue = judgeValue + attackerShipData.AirplaneHitRate - receiverShipData.AirplaneAvoidanceRate; break;
				default: break;
			}

			// 最低補正値キャップ
			if (judgeValue <= 100)
			{
				// Floor applied after every modifier, so the roll never uses a value under 100.
				judgeValue = 100;
			}

			// 命中判定
			bool isHit = BattleLogicMasterModel.CheckRandom(judgeValue);
			return isHit;
		}
		
		// クリティカル判定
		bool JudgeCritical(BattleLogicShipData attackerShipData, BattleLogicShipData receiverShipData, BattleSDAttackType attackType)
		{
			// クリティカル率計算
			int judgeValue = (int)(attackerShipData.UpdatedHit * 0.02f * receiverShipData.GetReceiveCriticalRate() / 100f);

			// 装備クリティカル率補正を加算
			switch (attackType)
			{
				// The base value is UpdatedHit*0.02*GetReceiveCriticalRate()/100, truncated; for
				// example, hit 200 with 100 gives 4. The attacker's equipment critical rate for
				// the attack type is then added.
				case BattleSDAttackType.Cannon: judgeValue = judgeValue + attackerShipData.CannonAttackCriticalRate; break;
				case BattleSDAttackType.Torpedo: judgeValue = judgeValue + attackerShipData.TorpedoAttackCriticalRate; break;
				case BattleSDAttackType.AirplaneBomb: judgeValue = judgeValue + attackerShipData.AirplaneAttackCriticalRate; break;
				default: break;
			}

			// 受けクリ率補正を減算
			judgeValue = judgeValue - receiverShipData.ReceiveCriticalRate;

			// クリティカル判定
			bool isCritical = BattleLogicMasterModel.CheckRandom(judgeValue);
			// The receiver's ReceiveCriticalRate has also been subtracted, with no floor, so the
			// value passed to CheckRandom can be zero or negative.
			return isCritical;
		}

		// 艦載機の撃墜判定
		int JudgeAirplaneCrash(BattleLogicShipData attackerShipData, BattleLogicShipData receiverShipData, int crashJudgeValue)
		{
			// 攻撃側が空母だった場合のみ航空機撃墜判定を行う
			if (attackerShipData.IsAirCarrier())
			{
				// 残機が無い場合
				if (attackerShipData.AirplaneQuantity <= 0)
				{
					// A carrier with no planes left loses none.
					return 0;
				}

				// The attacker's hit minus the receiver's anti-air sets the base value.
				int gap = attackerShipData.UpdatedHit - receiverShipData.UpdatedAntiAircraft;
				// Half the gap is clamped to 0..45 and multiplied by 10, so the value lies in
				// 0..450. For example, gap 30 gives 150, and gap 100 or more gives 450.
				int judgeValue = Mathf.Clamp(gap / 2, 0, 45) * 10;

				// 艦隊の航空優勢タイプ別のボーナスを加算
				judgeValue = judgeValue + crashJudgeValue;

				// 残機数分を判定する
				int crashCount = 0;
				for (int fighterIndex = 0; fighterIndex < attackerShipData.AirplaneQuantity; fighterIndex++)
				{
					bool isCrash = false;
					
					int perAirplaneJudgeValue = judgeValue;

					// 戦闘機本体の迎撃補正値
					var airplane = BattleLogicPartsManager.GetAirplaneAgainstShip(attackerShipData);
					// Each plane adds the BomberSurviveValue of its country master record to its
					// own roll.
					var kuniMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCountrySickRateByCountryId(airplane.CountryId);
					perAirplaneJudgeValue += kuniMaster.BomberSurviveValue;

					// Failing the roll counts a crash, so the value acts as a survival chance for
					// each plane.
					if (!BattleLogicMasterModel.CheckRandom(perAirplaneJudgeValue))
					{
						crashCount++;
						isCrash = true;
					}
				}

				// Crashes never exceed AirplaneQuantity, since there is one roll per plane.
				return crashCount;
			}

			// Non-carriers never lose planes here.
			return 0;
		}


		/// <summary>
		/// カットイン
		/// </summary>
		void SelectAndSetCutSceneType()
		{
			// カットインは最大3体まで
			int limit = (playerShipDataList.Count + 1) / 2;
			
			// ターン毎にダメージ上位の艦を選んでカットインを発動させる
			for (int turn = 1; turn <= 3; turn++)
			{
				// Per turn, takes up to half the player fleet (rounded up) of hit scripts from
				// either side: attacks or counters with a ship skill, first in their group and not
				// missed, highest damage first. For example, 5 or 6 player ships give 3.
				var scriptList = scriptBaseList
					.Where(x => x.Turn == turn && ( x.SDActionType == BattleSDActionType.Attack || x.SDActionType == BattleSDActionType.AttackCounter) && x.ShipSkillId > 0 && x.IsFirstScriptInSame && !x.IsMiss)
					.OrderByDescending(x => x.Damage)
					.Take(limit);

				foreach (var script in scriptList)
				{
					if (script == null) { continue; }

					// Torpedo attacks from ships outside the listed classes keep their cut scene
					// type, as do attack types not handled here.
					switch (script.SDAttackType)
					{
						case BattleSDAttackType.Cannon:
							// 通常砲撃
							script.BattleCutSceneType = BattleCutSceneType.CannonAttack;
							break;
						case BattleSDAttackType.Torpedo:
							{
								// 潜水
								if (script.ActorShip.IsSubmarine()) { script.BattleCutSceneType = BattleCutSceneType.SubmarineTorpedoAttack; }
								// 駆逐以下
								else if (script.ActorShip.IsDestroyer() || script.ActorShip.IsHeavyCruiser() || script.ActorShip.IsLightCruiser())
								{
									script.BattleCutSceneType = BattleCutSceneType.DestroyShipTorpedoAttack;
								}
								break;
							}
						case BattleSDAttackType.AirplaneBomb:
							// 艦爆・近接
							script.BattleCutSceneType = BattleCutSceneType.AirplaneBombAttack;
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// 大ダメージ表現
		/// </summary>
		void SelectAndSetLargeDamageNumber()
		{
			int count = scriptBaseList.Count;
			// Only Attack scripts with a critical are selected; counter scripts keep their number
			// type.
			var scriptList = scriptBaseList.Where(x => x.SDActionType == BattleSDActionType.Attack && x.IsCritical);

			// クリティカルが命中したら強制的に大ダメージ番号のエフェクトを出す
			foreach (var script in scriptList)
			{
				script.DamageNumberType = BattleDamageNumberType.LargeDamage;
			}
		}

		// 戦闘勝敗判定
		void JudgeBattleResult()
		{
			string resultStr = string.Empty;

			// The outcome depends only on the situation rate of the last script: above 0.5 is a
			// win, and exactly 0.5 is a loss.
			var lastScript = scriptBaseList.Last();
			float situationRate = lastScript.GetSituationRate();

			isWon = situationRate > 0.5f;

			int playerInitCount = playerShipDataList.Count;
			int playerLiveCount = playerShipDataList.Where(x => x.IsAlive()).Count();
			float playerHealthyRate = (float)playerLiveCount / (float)playerInitCount;

			int enemyInitCount = enemyShipDataList.Count;
			int enemyLiveCount = enemyShipDataList.Where(x => x.IsAlive()).Count();

			// 貢献度が一番高い艦をMVPとして保持する ※大破させた艦がMVPになる場合があるため貢献度が高いかどうかで判定
			BattleLogicShipData playerMvpShipData = playerShipDataList.OrderByDescending(x => x.Contribution).FirstOrDefault();
			BattleLogicShipData enemyMvpShipData = enemyShipDataList.OrderByDescending(x => x.Contribution).FirstOrDefault();

			// 敗北なら味方戦隊の達成条件は全部Falseでリザルト送信へ向かいたいため、戦闘結果の判定を行う
			if (isWon)
			{
				// 達成条件1 : 貢献度が一番高い艦をMVPとして保持
				isQuotaArray[0] = true;
				isMvpPlayer = true;
				// Quota 0 is set on every win, along with the player's MVP index.
				mvpShipIndex = playerShipDataList.IndexOf(playerMvpShipData);
			}
			else
			{
				VELBEVEX.LHDebug.Log("■■敗北■■}");

				isMvpPlayer = false;
				// On a loss the enemy MVP is kept and the method returns before any other quota is
				// checked.
				mvpShipIndex = enemyShipDataList.IndexOf(enemyMvpShipData);
				return;
			}

			// 達成条件2 : 味方戦闘終了時に残存艦が50%以上
			if (playerHealthyRate >= 0.5f)
			{
				// For example, 3 of 5 survivors gives 0.6 and passes, while 2 of 5 gives 0.4 and
				// fails.
				isQuotaArray[1] = true;
			}

			// 達成条件3 : 味方戦闘終了時に残存艦が100%
			if (playerLiveCount == playerInitCount)
			{
				isQuotaArray[2] = true;
			}
			
			// 達成条件4 : 敵1番艦を撃沈
			if (!enemyShipDataList[0].IsAlive())
			{
				// Checks the first ship in the enemy list, not a specific Index value.
				isQuotaArray[3] = true;
			}

			// 達成条件5 : 敵戦闘終了時に残存艦が0%
			if (enemyLiveCount == 0)
			{
				isQuotaArray[4] = true;
			}
	
			// Logs the five flags in order with the MVP index.
			resultStr = string.Format("{0},{1},{2},{3},{4}", isQuotaArray[0], isQuotaArray[1], isQuotaArray[2], isQuotaArray[3], isQuotaArray[4]);
			VELBEVEX.LHDebug.Log(string.Format("■■勝利■■ MVP:{0}, 達成リスト:{1}", mvpShipIndex, resultStr));
		}

		#endregion

		#region デバッグ用処理

		/// <summary>
		/// 外部から結果を上書きするデバッグ処理
		/// 
		/// 艦隊総合による勝敗が出ない様にテストしたい場合に利用する
		/// 現在BattlePlayerScene側の戦闘遷移の「BattleResetActionIfHaveConfigDebugResult」を見て利用する
		/// </summary>
		public void SetResultAsDebug(bool isWon, bool isMvpPlayer, int mvpIndex)
		{
			// Overrides only the outcome and MVP fields; the quota flags and defeated list stay as
			// computed.
			this.isWon = isWon;
			this.isMvpPlayer = isMvpPlayer;
			
			this.mvpShipIndex = mvpIndex;
		}

		/// <summary>
		/// ログビューワに出力される戦闘シナリオ名を上書きする
		/// </summary>
		public void SetDebugString(string debugString)
		{
			// Only stores the string in the debugString field.
			this.debugString = debugString;
		}

		#endregion
	}
}
