using UnityEngine;

namespace Marine.Battle.Logic
{
	/// <summary>
	/// スキル処理を管理するクラス
	/// スキル全体処理
	/// </summary>
	public class BattleLogicSkillManager
	{
		/// <summary>
		/// タイミング
		/// </summary>
		public enum TimingEnum
		{
			/// <summary>
			/// 無し
			/// </summary>
			None = 0,

			/// <summary>
			/// ターン開始時
			/// </summary>
			BeginningOfTurn = 2,

			/// <summary>
			/// 攻撃
			/// </summary>
			Attack = 3,

			/// <summary>
			/// 攻撃を受けた
			/// </summary>
			Damaged = 4,

			/// <summary>
			/// 損傷した
			/// </summary>
			Sank = 5,

			/// <summary>
			/// 大破した
			/// </summary> 
			GotSick = 6,

			/// <summary>
			/// ターン終了時
			/// </summary>
			EndOfTurn = 7,
		};

		/// <summary>
		/// 効果対象
		/// </summary>
		public enum TargetTypeEnum
		{
			/// <summary>
			/// 無し
			/// </summary>
			None = 0,

			/// <summary>
			/// 自艦
			/// </summary>
			Own = 1,

			/// <summary>
			/// 攻撃している艦船
			/// </summary>
			OpponentAttacker = 2,

			/// <summary>
			/// 対象艦隊の旗艦
			/// </summary>
			FlagShip = 3,

			/// <summary>
			/// 対象艦隊のヘイト最高艦
			/// </summary>
			HateHighest = 4,

			/// <summary>
			/// 対象艦隊のヘイト最低艦
			/// </summary>
			HateLowest = 5,

			/// <summary>
			/// 敵航空機
			/// </summary>
			Airplane = 10,

			/// <summary>
			/// すべての艦
			/// </summary>
			AllCategory = 100,

			/// <summary>
			/// すべての戦艦
			/// </summary>
			AllBB = 101,

			/// <summary>
			/// すべての空母
			/// </summary>
			AllCV = 102,

			/// <summary>
			/// すべての重巡
			/// </summary>
			AllCA = 103,

			/// <summary>
			/// すべての軽巡
			/// </summary>
			AllCL = 104,

			/// <summary>
			/// すべての駆逐艦
			/// </summary>
			AllDD = 105,

			/// <summary>
			/// すべての潜水艦
			/// </summary>
			AllSS = 106,
		};

		/// <summary>
		/// 効果サイド
		/// </summary>
		public enum EffectSideEnum
		{
			/// <summary>
			/// None is 0 in every enum here, so a 0 read from master data means unset.
			/// </summary>
			None = 0,
			/// <summary>
			/// 自分の艦隊
			/// </summary>
			Fellow = 1,

			/// <summary>
			/// 敵艦隊
			/// </summary>
			Enemy = 2,

			/// <summary>
			/// 両方
			/// </summary>
			Both = 3,
		};

		/// <summary>
		/// スキル加算効果の種類
		/// </summary>
		public enum EffectTypeEnum
		{
			/// <summary>
			/// Defence starts at 2 and values jump (8, 10–12, 15 are unused); stored integers must
			/// match these exact numbers, so existing members must not be renumbered.
			/// </summary>
			None = 0,
			/// <summary>
			/// 装甲
			/// </summary>
			Defence = 2,

			/// <summary>
			/// 火力
			/// </summary>
			FirePower = 3,

			/// <summary>
			/// 雷撃
			/// </summary>
			Torpedo = 4,

			/// <summary>
			/// 対空
			/// </summary>
			AntiAircraft = 5,

			/// <summary>
			/// 対潜
			/// </summary>
			AntiSubmarine = 6,

			/// <summary>
			/// 速力
			/// </summary>
			Speed = 7,

			/// <summary>
			/// 命中率
			/// </summary>
			HitRate = 9,

			/// <summary>
			/// 敵を引き寄せる効果
			/// </summary>
			Hate = 13,

			/// <summary>
			/// スキル発動確率
			/// </summary>
			ShipSkillRate = 14,

			/// <summary>
			/// クリティカル率　敵に与える　全種類
			/// </summary>
			GiveCriticalRateAll = 16,

			/// <summary>
			/// クリティカル率　敵に与える　砲撃戦
			/// </summary>
			GiveCriticalRateCannon = 17,

			/// <summary>
			/// クリティカル率　敵に与える　雷撃
			/// </summary>
			GiveCriticalRateTorpedo = 18,

			/// <summary>
			/// クリティカル率　敵に与える　航空
			/// </summary>
			GiveCriticalRateAirplane = 19,

			/// <summary>
			/// クリティカル率　回避する　全種類
			/// </summary>
			GetCriticalRateAll = 20,

			/// <summary>
			/// クリティカル率　回避する　砲撃戦
			/// </summary>
			GetCriticalRateCannon = 21,

			/// <summary>
			/// クリティカル率　回避する　雷撃
			/// </summary>
			GetCriticalRateTorpedo = 22,

			/// <summary>
			/// クリティカル率　回避する　航空
			/// </summary>
			GetCriticalRateAirplane = 23,

			/// <summary>
			/// 命中率　与える　全種類
			/// </summary>
			HitRateAll = 24,

			/// <summary>
			/// 命中率　与える　砲撃戦
			/// </summary>
			HitRateCannon = 25,

			/// <summary>
			/// 命中率　与える　雷撃
			/// </summary>
			HitRateTorpedo = 26,

			/// <summary>
			/// 命中率　与える　航空
			/// </summary>
			HitRateAirplane = 27,

			/// <summary>
			/// 回避行動（命中率を下げる）　全種類
			/// </summary>
			AvoidanceAll = 28,

			/// <summary>
			/// 回避行動（命中率を下げる）　砲撃戦
			/// </summary>
			AvoidanceCannon = 29,

			/// <summary>
			/// 回避行動（命中率を下げる）　雷撃
			/// </summary>
			AvoidanceTorpedo = 30,

			/// <summary>
			/// 回避行動（命中率を下げる）　航空
			/// </summary>
			AvoidanceAirplane = 31,

			/// <summary>
			/// 回復
			/// </summary>
			Heal = 32,

			/// <summary>
			/// 状態異常を防ぐ
			/// </summary>
			CureDebuff = 33,

			/// <summary>
			/// 炎上解除
			/// </summary>
			CureFirespread = 34,

			/// <summary>
			/// 大破を未然に防ぐ
			/// </summary>
			CureBroken = 35,

			/// <summary>
			/// 炎上付与
			/// </summary>
			Firespread = 36,

			/// <summary>
			/// 大破付与
			/// </summary>
			Break = 37,

			/// <summary>
			/// 戦艦キラー
			/// </summary>
			BBKiller = 38,

			/// <summary>
			/// 空母キラー
			/// </summary>
			CVKiller = 39,

			/// <summary>
			/// 重巡キラー
			/// </summary>
			CAKiller = 40,

			/// <summary>
			/// 軽巡キラー
			/// </summary>
			CLKiller = 41,

			/// <summary>
			/// 駆逐艦キラー
			/// </summary>
			DDKiller = 42,

			/// <summary>
			/// 潜水艦キラー
			/// </summary>
			SSKiller = 43,
		};

		/// <summary>
		/// スキル加算効果のロジック
		/// </summary>
		public enum EffectLogicEnum
		{
			/// <summary>
			/// Values 1–4 apply only during the current posture; 5–8 are the same operations but
			/// accumulate until the battle ends.
			/// </summary>
			None = 0,
			/// <summary>
			/// パラメータ加算	(その体勢の間だけ）
			/// </summary>
			Adding = 1,
			/// <summary>
			/// パラメータ減算	(その体勢の間だけ）
			/// </summary>
			Subtraction = 2,
			/// <summary>
			/// パラメータ乗算	(その体勢の間だけ）
			/// </summary>
			Multiplication = 3,
			/// <summary>
			/// 指定した値へ変更
			/// </summary>
			Value = 4,
			/// <summary>
			/// パラメータ加算	(戦闘終了まで累積）
			/// </summary>
			AddAccumulation = 5,
			/// <summary>
			/// パラメータ減算	(戦闘終了まで累積）
			/// </summary>
			SubAccumulation = 6,
			/// <summary>
			/// パラメータ乗算	(戦闘終了まで累積）
			/// </summary>
			MulAccumulation = 7,

			/// <summary>
			/// 指定した値へ変更　累積
			/// </summary>
			ValueAccumulation = 8,
		};

	}
}
