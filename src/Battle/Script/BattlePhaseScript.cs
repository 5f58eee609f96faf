/*
 * Describes one animation cut of the battle phase, such as a turn switch, an attack or
 * counterattack, a boost, a heal or a status-effect tick. An instance starts with only its turn
 * and fleet snapshots, and one Set…ActionParameters call then fixes the action type and the fields
 * that action uses. CreateBattlePhaseScriptFromExcel instead fills the fields from a table row.
 * Actor and target are 1-based ids that ActorShip and TargetShip resolve lazily against the copied
 * fleet lists, with the acting side taken from isPlayerAction. GetSituationRate turns remaining
 * fleet HP into the player's share.
 */
using Marine.Battle.Logic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Battle.Script
{
	/// <summary>
	/// バトルアニメーション再生用のスクリプトデータを保持するクラス
	/// アニメーションの演出単位で生成される
	/// </summary>
	public class BattlePhaseScript : BattleAnimationScript
	{
		/// <summary>
		/// ターン
		/// </summary>
		private int turn;
		/// <summary>
		/// 行動艦が自艦か
		/// </summary>
		private bool isPlayerAction = true;
		/// <summary>
		/// 行動側の艦のID、順番が１～６、数値がそのままIndexとはならない
		/// </summary>
		private int actorId = -1;
		/// <summary>
		/// 行動艦船データ
		/// </summary>
		private BattleLogicShipData actorShip;
		/// <summary>
		/// 行動の種類
		/// </summary>
		private BattleSDActionType sdActionType;
		/// <summary>
		/// 攻撃の種類
		/// </summary>
		private BattleSDAttackType sdAttackType;
		/// <summary>
		/// 攻撃時のカットシーンの種類
		/// </summary>
		private BattleCutSceneType cutSceneType;
		/// <summary>
		/// 行動対象の艦のID
		/// </summary>
		private int targetId = -1;
		/// <summary>
		/// 行動対象の艦船データ
		/// </summary>
		private BattleLogicShipData targetShip;
		/// <summary>
		/// 回避したか
		/// </summary>
		private bool isMiss;
		/// <summary>
		/// クリティカルヒットしたか
		/// </summary>
		private bool isCritical;
		/// <summary>
		/// キラー艦だったか
		/// </summary>
		private bool isKiller;
		/// <summary>
		/// 乗員スキルのID
		/// </summary>
		private int crewSkillId;
		/// <summary>
		/// 乗員スキルの使用乗員ID
		/// </summary>
		private int crewSkillUseCrewId;
		/// <summary>
		/// 艦船スキルのID
		/// </summary>
		private int shipSkillId;
		/// <summary>
		/// 艦船スキルの使用乗員ID
		/// </summary>
		private int shipSkillUseCrewId;
		/// <summary>
		/// ダメージ
		/// </summary>
		private int damage;
		/// <summary>
		/// 状態異常ダメージ
		/// </summary>
		private BattleDamageNumberType damageNumberType = BattleDamageNumberType.NormalDamage;
		/// <summary>
		/// 回復量
		/// </summary>
		private int heal;
		/// <summary>
		/// 艦載機撃墜数
		/// </summary>
		private int airplaneCrashCount;
		/// <summary>
		/// 付加効果の数値（範囲攻撃の付加効果が味方の場合など）
		/// </summary>
		private int otherTargetEffectValue;
		/// <summary>
		/// 攻撃艦へのUIエフェクトタイプ
		/// </summary>
		private BattleUIEffectType actorUIEffectType;
		/// <summary>
		/// 被ダメ艦へのUIエフェクトタイプ
		/// </summary>
		private BattleUIEffectType targetUIEffectType;
		/// <summary>
		/// 演出単位のディレイ調整用、0で何もしない
		/// </summary>
		private float delayAdjustment;
		/// <summary>
		/// 同時攻撃の中でディレイを短くする
		/// </summary>
		private bool isDelayShort;
		/// <summary>
		/// 一つの攻撃に対する追加攻撃があるか
		/// </summary>
		private bool hasFollowingSameScript;
		/// <summary>
		/// スキル演出の連続実行の中で、一枚目のカットになるならtrue、そうでないならfalse
		/// </summary>
		private bool isFirstScriptInSame = true;
		/// <summary>
		/// スキル演出の連続実行の中で、表示番号を記録しておく
		/// </summary>
		private int crewSkillShowNumberInSame;
		/// <summary>
		/// 生存演出を行うか
		/// </summary>
		private bool isSurvived;
		/// <summary>
		/// カウンターで使用する必殺技
		/// </summary>
		private int counterShipSkillId;

		/// <summary>
		/// The phase is always BattlePhase.Battle; every field except turn keeps its initializer
		/// until a setter or the factory fills it, for example isPlayerAction true and actorId -1.
		/// </summary>
		public BattlePhaseScript(int id, int turn, List<BattleLogicShipData> playerBattleShipList, List<BattleLogicShipData> enemyBattleShipList):base(id, BattlePhase.Battle, playerBattleShipList, enemyBattleShipList)
		{
			this.turn = turn;
		}

		/// <summary>
		/// Defaults to true, so a script that never got a setter resolves its actor from the player
		/// list and its target from the enemy list.
		/// </summary>
		public bool IsPlayerAction => isPlayerAction;

		public int Turn {
			get => turn;
		}

		public int ActorId {
			get => actorId;
		}

		/// <summary>
		/// 攻撃した艦のセルのindex
		/// </summary>
		public int ActorIndex {
			// Converts the 1-based id to a list index: actorId 3 gives 2, while the unset -1 gives
			// -2, so check ActorId before indexing with this.
			get => actorId - 1;
		}

		/// <summary>
		/// 行動した艦船データ
		/// 効果を適用した結果
		/// </summary>
		public BattleLogicShipData ActorShip {
			get {
				// The lookup runs once and is then cached, so isPlayerAction and actorId must be
				// set before the first read. A player action takes the actor from the player list
				// and an enemy action takes it from the enemy list. An id larger than that fleet
				// makes the list indexer throw.
				if (actorShip == null && actorId > 0) {
					if (isPlayerAction) {
						actorShip = PlayerBattleShipList [actorId - 1];
					} else {
						actorShip = EnemyBattleShipList [actorId - 1];
					}
				}
				return actorShip;
			}
		}

		public BattleSDActionType SDActionType {
			get => sdActionType;
		}

		/// <summary>
		/// 攻撃する場合の攻撃種類
		/// </summary>
		public BattleSDAttackType SDAttackType {
			get => sdAttackType;
		}

		/// <summary>
		/// None of the Set…ActionParameters methods assign the cut scene, so it comes from the
		/// factory or from this setter.
		/// </summary>
		public BattleCutSceneType BattleCutSceneType {
			get { return cutSceneType; }
			set { cutSceneType = value; }
		}

		/// <summary>
		/// 攻撃を受けた艦のID
		/// </summary>
		public int TargetId {
			get => targetId;
		}

		/// <summary>
		/// 攻撃を受けた艦のindex
		/// </summary>
		public int TargetIndex {
			// Uses the same 1-based conversion as ActorIndex, but the index refers to the fleet
			// opposite the actor.
			get => targetId - 1;
		}

		/// <summary>
		/// 攻撃を受けた艦船データ
		/// 被ダメージの効果を適用した結果
		/// </summary>
		public BattleLogicShipData TargetShip {
			get {
				// Mirrors ActorShip with the sides swapped, so a player action resolves targetId
				// against the enemy list; the result is also cached on first read.
				if (targetShip == null && targetId > 0) {
					if (isPlayerAction) {
						targetShip = EnemyBattleShipList [targetId - 1];
					} else {
						targetShip = PlayerBattleShipList [targetId - 1];
					}
				}
				return targetShip;
			}
		}

		public bool IsMiss {
			get { return isMiss; }
		}

		public bool IsCritical {
			get { return isCritical; }
		}

		/// <summary>
		/// キラー艦の攻撃
		/// </summary>
		public bool IsKiller {
			get { return isKiller; }
		}

		public int CrewSkillId {
			get { return crewSkillId; }
		}

		public int CrewSkillUseCrewId {
			get { return crewSkillUseCrewId; }
		}

		public int ShipSkillId {
			get { return shipSkillId; }
		}

		public int ShipSkillUseCrewId {
			get { return shipSkillUseCrewId; }
		}

		public int Damage {
			get { return damage; }
		}

		public int Heal {
			get { return heal; }
		}

		public int AirplaneCrashCount {
			get { return airplaneCrashCount; }
			set { airplaneCrashCount = value; }
		}

		public int OtherTargetEffectValue {
			get { return otherTargetEffectValue; }
		}

		public BattleUIEffectType ActorUIEffectType {
			get { return actorUIEffectType; }
		}

		public BattleUIEffectType TargetUIEffectType {
			get { return targetUIEffectType; }
		}

		/// <summary>
		/// ダメージの種類
		/// 状態異常かそうでないか
		/// </summary>
		public BattleDamageNumberType DamageNumberType {
			get { return damageNumberType; }
			set { damageNumberType = value; }
		}

		/// <summary>
		/// アニメーションの長さを調整
		/// </summary>
		public float DelayAdjustment {
			// 0 leaves the timing alone; SetAttackActionParameters writes -1.5 for any cut that is
			// followed by another cut of the same attack.
			get { return delayAdjustment; }
			set { delayAdjustment = value; }
		}

		/// <summary>
		/// 連続実行の最初のカットか
		/// </summary>
		public bool IsFirstScriptInSame {
			get { return isFirstScriptInSame; }
		}

		/// <summary>
		/// 同時攻撃でDelayを短くするか
		/// </summary>
		public bool IsDelayShort {
			get { return isDelayShort; }
		}

		/// <summary>
		/// 同じ前提攻撃が続くと、連続実行にできるか
		/// </summary>
		public bool HasFollowingSameScript {
			get { return hasFollowingSameScript; }
		}

		/// <summary>
		/// 連続した乗員スキルを表示する時の表示番号を記録しておく
		/// </summary>
		public int CrewSkillShowNumberInSame {
			get { return crewSkillShowNumberInSame; }
		}

		/// <summary>
		/// 生存演出か
		/// </summary>
		public bool IsSurvived {
			get { return isSurvived; }
		}

		/// <summary>
		/// カウンターで使用する必殺技
		/// </summary>
		public int CounterShipSkillId{
			get{ return counterShipSkillId; }
			set { counterShipSkillId = value; }
		}

		public bool IsActionTypeSwitch {
			get => (sdActionType == BattleSDActionType.Switch);
		}

		/// <summary>
		/// 攻撃時のActionTypeかどうか
		/// </summary>
		public bool IsActionTypeAttack {
			get => (sdActionType == BattleSDActionType.Attack);
		}

		/// <summary>
		/// ブーストのActionTypeかどうか
		/// </summary>
		public bool IsActionTypeBoost {
			get => (sdActionType == BattleSDActionType.Boost);
		}

		/// <summary>
		/// 攻撃時の反撃
		/// </summary>
		public bool IsActionTypeAttackCounter {
			get => (sdActionType == BattleSDActionType.AttackCounter);
		}

		/// <summary>
		/// 被ダメージ時の回復
		/// </summary>
		public bool IsActionTypeHealCounter {
			// Despite the name, this matches BattleSDActionType.Heal, the type
			// SetHealActionParameters assigns.
			get => (sdActionType == BattleSDActionType.Heal);
		}

		/// <summary>
		/// 被ダメージ時の状態異常回復
		/// </summary>
		public bool IsActionTypeHealSickCounter {
			get => (sdActionType == BattleSDActionType.HealSickCounter);
		}

		/// <summary>
		/// 生存演出
		/// </summary>
		public bool IsActionTypeSurvive {
			get => (sdActionType == BattleSDActionType.Survive);
		}

		/// <summary>
		/// 自動回復状態異常
		/// </summary>
		public bool IsActionTypeAutoHealSick {
			get => (sdActionType == BattleSDActionType.AutoHealSick);
		}

		/// <summary>
		/// 延焼ダメージ
		/// </summary>
		public bool IsActionTypeSickDamage {
			get => (sdActionType == BattleSDActionType.SickDamage);
		}

		/// <summary>
		/// ターン切り替えのカットだと指定する
		/// </summary>
		public void SetSwitchParameters()
		{
			// Only the action type changes here; actor, target and every other field keep their
			// current values.
			sdActionType = BattleSDActionType.Switch;
		}

		/// <summary>
		/// The counters come in pairs with their totals: targetCounter out of targetTotalAmount
		/// targets, and consecutiveAttackCounter out of attackCount hits per target. The first-cut
		/// test expects both counters to start at 1.
		/// </summary>
		public void SetAttackActionParameters(
			bool isPlayer,
			int actorId,
			BattleSDAttackType attackType,
			int targetId,
			bool isMiss, 
			bool isCritical,
			bool isKiller,
			int shipSkillId,
			int damage,
			int targetCounter,
			int targetTotalAmount,
			int consecutiveAttackCounter,
			int attackCount,
			BattleUIEffectType uiEffectType,
			int airplaneCrashCount = 0)
		{
			sdActionType = BattleSDActionType.Attack;
			// isPlayerAction and actorId are assigned before ActorShip is read below, because
			// ActorShip resolves and caches from them.
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			sdAttackType = attackType;
			this.targetId = targetId;
			this.isMiss = isMiss;
			this.isCritical = isCritical;
			this.isKiller = isKiller;

			//最初の攻撃シーンか
			this.isFirstScriptInSame = targetCounter == 1 && consecutiveAttackCounter == 1;
			//後続の攻撃があるか
			this.isDelayShort = targetCounter < targetTotalAmount || consecutiveAttackCounter < attackCount;
			//複数攻撃の途中のカットか
			this.hasFollowingSameScript = (targetTotalAmount > 1 || attackCount > 1) && (targetCounter < targetTotalAmount || consecutiveAttackCounter < attackCount);

			// Take two targets hit once each. The first call (targetCounter 1,
			// consecutiveAttackCounter 1) makes isFirstScriptInSame, isDelayShort and
			// hasFollowingSameScript all true, and the second call (targetCounter 2) makes all
			// three false. A counter below its total means that total exceeds 1, so with counters
			// of at least 1 the last two flags are always equal. The ship skill is recorded only
			// on the first cut of a chain, and later cuts leave shipSkillId as it was.
			if(this.isFirstScriptInSame)
			{
				this.shipSkillId = shipSkillId;
				if (shipSkillId > 0) {
					// A skill id above 0 also needs actorId above 0, since ActorShip is null
					// otherwise.
					this.shipSkillUseCrewId = ActorShip.GetFirstCrew();//スキルの発生源は行動艦の一番目の乗員で固定する
				}
			}

			//倍撃ではDelay短くする
			if(this.isDelayShort)
			{
				//x2のアニメの時間調整
				DelayAdjustment = -1.5f;
			}

			// Unlike the ship skill, damage, the target UI effect and the crash count are stored
			// on every cut of a chain.
			this.damage = damage;
			targetUIEffectType = uiEffectType;
			this.airplaneCrashCount = airplaneCrashCount;
		}

		/// <summary>
		/// Counterattacks carry no chain counters: the ship skill is recorded on every call, and
		/// the delay, first-cut and follow-up flags keep their current values.
		/// </summary>
		public void SetAttackCounterActionParameters(
			bool isPlayer,
			int actorId,
			BattleSDAttackType attackType,
			int targetId,
			bool isMiss, 
			bool isCritical,
			bool isKiller,
			int shipSkillId,
			int damage)
		{
			sdActionType = BattleSDActionType.AttackCounter;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			sdAttackType = attackType;
			this.targetId = targetId;
			this.isMiss = isMiss;
			this.isCritical = isCritical;
			this.isKiller = isKiller;
			this.shipSkillId = shipSkillId;
			if (shipSkillId > 0)
			{
				this.shipSkillUseCrewId = ActorShip.GetFirstCrew(); //スキルの発生源は行動艦の一番目の乗員で固定する
			}
			this.damage = damage;
		}

		/// <summary>
		/// This setter and the heal, sick-heal, survive, auto-heal and sick-damage setters below
		/// assign only the fields their cut uses; everything else keeps its value from construction
		/// or from an earlier setter.
		/// </summary>
		public void SetBoostActionParameters(bool isPlayer, int actorId, int crewSkillId, int crewSkillUseCrewId, int sameShipCounter = 0)
		{
			sdActionType = BattleSDActionType.Boost;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			this.crewSkillId = crewSkillId;
			this.crewSkillUseCrewId = crewSkillUseCrewId;
			// Heal and boost both record this show number, which ToString does not print.
			crewSkillShowNumberInSame = sameShipCounter;//最初が0、乗員スキルを率いて何枚も出す場合は２枚目以降のカットで+1した値が入る
		}

		public void SetHealActionParameters(bool isPlayer, int actorId, int crewSkillId, int crewSkillUseCrewId, int heal, int sameShipCounter = 0)
		{
			sdActionType = BattleSDActionType.Heal;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			this.crewSkillId = crewSkillId;
			this.crewSkillUseCrewId = crewSkillUseCrewId;
			this.heal = heal;
			crewSkillShowNumberInSame = sameShipCounter;//最初が0、乗員スキルを率いて何枚も出す場合は２枚目以降のカットで+1した値が入る
		}
		public void SetHealSickCounterActionParameters(bool isPlayer, int actorId, int crewSkillId, int crewSkillUseCrewId)
		{
			sdActionType = BattleSDActionType.HealSickCounter;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			this.crewSkillId = crewSkillId;
			this.crewSkillUseCrewId = crewSkillUseCrewId;
			// Recovery is set as the actor's UI effect here and in
			// SetAutoHealSickActionParameters, and SetSickDamageActionParameters uses FireSpread;
			// the other setters leave actorUIEffectType unchanged.
			actorUIEffectType = BattleUIEffectType.Recovery;
		}
		public void SetSurviveActionParameters(bool isPlayer, int actorId, int crewSkillId, int crewSkillUseCrewId)
		{
			sdActionType = BattleSDActionType.Survive;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			this.crewSkillId = crewSkillId;
			this.crewSkillUseCrewId = crewSkillUseCrewId;
		}
		public void SetAutoHealSickActionParameters(bool isPlayer, int actorId)
		{
			sdActionType = BattleSDActionType.AutoHealSick;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			actorUIEffectType = BattleUIEffectType.Recovery;
		}

		public void SetSickDamageActionParameters(bool isPlayer, int actorId, int damage)
		{
			sdActionType = BattleSDActionType.SickDamage;
			isPlayerAction = isPlayer;
			this.actorId = actorId;
			this.damage = damage;
			actorUIEffectType = BattleUIEffectType.FireSpread;
		}

		/// <summary>
		/// Each fleet's ratio is its summed current HP over its summed max HP, and the result is
		/// the player ratio divided by the sum of both ratios.
		/// </summary>
		public float GetSituationRate() {

			int BFMaxHp = PlayerBattleShipList.Sum(x => x.MaxHp);
			int BFCurrentHp = PlayerBattleShipList.Sum(x => x.Hp);
			int ACMaxHp = EnemyBattleShipList.Sum(x => x.MaxHp);
			int ACCurrentHp = EnemyBattleShipList.Sum(x => x.Hp);
			// Example: player 600 of 1000 gives 0.6, enemy 200 of 1000 gives 0.2, and the result
			// is 0.6 / 0.8 = 0.75. Equal ratios on both sides give 0.5.
			float winRate = (float)BFCurrentHp / BFMaxHp;
			// When both fleets are down to 0 HP, the sum of the ratios is 0, so the check below
			// returns an even 0.5 instead of dividing by zero.
			float loseRate = (float)ACCurrentHp / ACMaxHp;

			// 0チェック
			if(winRate + loseRate == 0)
				return 0.5f;
			
			//HP割合の合計を母数に味方艦隊の割合
			return winRate / (winRate + loseRate);
		}

		/// <summary>
		/// Marks this cut for the survival effect; no method here clears the flag again.
		/// </summary>
		public void SetAsSurvived() {
			isSurvived = true;
		}

		/// <summary>
		/// Builds a cut from a BattleScriptTurnListExcelData.Param row. The id is always 0, and
		/// integer columns are cast straight to the action, attack, cut-scene and UI-effect enums.
		/// The object initializer writes the private fields directly. Fields without a column, such
		/// as shipSkillUseCrewId, isSurvived, counterShipSkillId and the chain flags, keep their
		/// initializers, so isFirstScriptInSame stays true.
		/// </summary>
		public static BattlePhaseScript CreateBattlePhaseScriptFromExcel(
			List<BattleLogicShipData> playerBattleShipList,
			List<BattleLogicShipData> enemyBattleShipList,
			BattleScriptTurnListExcelData.Param excelData
		) {
			return new BattlePhaseScript(0,
				excelData.Turn,
				playerBattleShipList,
				enemyBattleShipList
			)
			{
				isPlayerAction = excelData.IsPlayer,
				actorId = excelData.ActorId,
				sdActionType = (BattleSDActionType)excelData.ActionType,
				sdAttackType = (BattleSDAttackType)excelData.AttackType,
				cutSceneType = (BattleCutSceneType)excelData.CutSceneType,
				targetId = excelData.TargetId,
				isMiss = excelData.IsMiss,
				isCritical = excelData.IsCritical,
				isKiller = excelData.IsKiller,
				crewSkillId = excelData.CrewSkillId,
				crewSkillUseCrewId = excelData.CrewSkillUseCrewId,
				shipSkillId = excelData.ShipSkillId,
				damage = excelData.Damage,
				heal = excelData.Heal,
				airplaneCrashCount = excelData.AirplaneCrashCount,
				otherTargetEffectValue = excelData.OtherTargetEffectValue,
				actorUIEffectType = (BattleUIEffectType)excelData.ActorUIEffectId,
				targetUIEffectType = (BattleUIEffectType)excelData.TargetUIEffectId,
				delayAdjustment = excelData.DelayAdjustment,
			};
		}

		/// <summary>
		/// 開発用：バトルアニメーションスクリプトを基本情報だけstringにして出力する
		/// </summary>
		/// <returns></returns>
		public override string ToString ()
		{
			// Heal, HealSickCounter and Survive share one format, and Attack and AttackCounter
			// share another; any other action type falls through to the bare marker returned at
			// the end.
			switch (SDActionType) {
				case BattleSDActionType.Switch:
					return $"■Turn{Turn}開始";
				case BattleSDActionType.Boost:
					return $"■Turn{Turn} ブースト {(IsPlayerAction? "Player":"Enemy")} ID:{ActorId} Skill:{CrewSkillId} Crew:{CrewSkillUseCrewId}";
				case BattleSDActionType.Attack:
				case BattleSDActionType.AttackCounter:
					return $"■Turn{Turn} 攻撃 {(IsPlayerAction? "Player":"Enemy")} Actor:{ActorId} AttackType:{SDAttackType} CutScene:{BattleCutSceneType} Skill:{ShipSkillId} Crew:{ShipSkillUseCrewId} Target:{TargetId} Damage:{Damage} IsMiss:{IsMiss} IsCritical:{IsCritical} IsKiller:{IsKiller} Delay:{DelayAdjustment} isFirst:{isFirstScriptInSame},isDelayShort:{isDelayShort},hasFollowing:{hasFollowingSameScript}";
				case BattleSDActionType.Heal:
				case BattleSDActionType.HealSickCounter:
				case BattleSDActionType.Survive:
					return $"■Turn{Turn} 回復カウンター {(IsPlayerAction? "Player":"Enemy")} ID:{ActorId} Skill:{CrewSkillId} Crew:{CrewSkillUseCrewId} Heal:{Heal}";
				case BattleSDActionType.SickDamage:
					return $"■Turn{Turn} 延焼ダメ {(IsPlayerAction? "Player":"Enemy")} ID:{ActorId}";
				case BattleSDActionType.AutoHealSick:
					return $"■Turn{Turn} ステ異常自動回復 {(IsPlayerAction? "Player":"Enemy")} ID:{ActorId}";
				default:
					break;
			}
			return $"■";
		}
	}

}
