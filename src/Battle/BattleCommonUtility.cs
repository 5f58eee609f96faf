/*
 * Turns a ship's remaining HP into a damage state and builds the rich-text battle log lines shown
 * for attacks and for state changes. GetDamageState is the shared rule: CreateDamageStateBattleLog
 * calls it twice, before and after the hit, and writes a line only when the state changes.
 * CreateAttackBattleLog only formats the ship names and the damage.
 */
using UnityEngine;

namespace Marine.Battle {
	/// <summary>
	/// SD戦闘のスクリプトで使われる色々処理
	/// </summary>
	public class BattleCommonUtility : SingletonClass<BattleCommonUtility> {
		
		/// <summary>
		/// Thresholds are fractions of max HP, tested from lowest to highest, so each state covers
		/// the ratios above the previous threshold up to and including its own. They are mutable
		/// statics, so changing one changes every later result.
		/// </summary>
		public static float HIGH_DAMAGED_RATE = 0.25f;
		public static float MEDIUM_DAMAGED_RATE = 0.5f;
		public static float LOW_DAMAGED_RATE = 0.75f;

		/// <summary>
		/// 戦艦のHPとダメージ量を受け取って、艦の状態を返す
		/// </summary>
		/// <param name="maxHp">戦艦の最大HP</param>
		/// <param name="restHp">現在の戦艦のHP</param>
		/// <returns>残りHPで計算したダメ-ジ状態</returns>
		public BattleDamageState GetDamageState( int maxHp, int restHp ) {
			// Example: maxHp 100 and restHp 40 give 0.4, which is above 0.25 and stops at 0.5, so
			// the state is MediumDamaged. A ratio of 0 or less is Sank.
			float rateOfRest = ( (float)restHp ) / (float)maxHp;
			if ( rateOfRest <= 0f ) {
				return BattleDamageState.Sank;
			}
			if ( rateOfRest <= HIGH_DAMAGED_RATE ) {
				return BattleDamageState.HighDamaged;
			}
			if ( rateOfRest <= MEDIUM_DAMAGED_RATE ) {
				return BattleDamageState.MediumDamaged;
			}
			if (rateOfRest <= LOW_DAMAGED_RATE ) {
				return BattleDamageState.LowDamaged;
			}
			return BattleDamageState.Normal;
		}

		/// <summary>
		/// 攻撃した艦のインデックスと攻撃された艦のインデックスとダメージ量に従ってバトルログを返す
		/// </summary>
		/// <returns>The attack battle log.</returns>
		/// <param name="attackerIndex">Attacker index.</param>
		/// <param name="receiverIndex">Receiver index.</param>
		/// <param name="damage">Damage.</param>
		public string CreateAttackBattleLog( bool isPlayerAttack, int attackerIndex, int receiverIndex, int damage ) {
			string log = string.Empty;

			// Indexes are zero-based. Index 0 is labelled as the flagship, and any other index n
			// shows as n+1, so index 2 reads 3番艦.
			var attackerShipName = string.Format( "{0}番艦", ( attackerIndex + 1 ) );
			var receiverShipName = string.Format( "{0}番艦", ( receiverIndex + 1 ) );
			if ( attackerIndex == 0 ) {
				attackerShipName = "旗艦";
			}
			if ( receiverIndex == 0 ) {
				receiverShipName = "旗艦";
			}

			// Player ships are coloured #74A9D6 and enemy ships red with the 敵 prefix, and the
			// receiver always gets the opposite side from the attacker.
			if ( isPlayerAttack ) {
				attackerShipName = string.Format( "<color=#74A9D6>{0}</color>", attackerShipName );
				receiverShipName = string.Format( "<color=red>敵{0}</color>", receiverShipName );
			}
			else {
				attackerShipName = string.Format( "<color=red>敵{0}</color>", attackerShipName );
				receiverShipName = string.Format( "<color=#74A9D6>{0}</color>", receiverShipName );
			}
			// Zero or negative damage is reported as a miss with no number.
			if (damage > 0) {
				log = string.Format("{0}が{1}を攻撃{2}ダメージ", attackerShipName, receiverShipName, damage);
			}
			else {
				log = string.Format("{0}が{1}を攻撃！ミス！", attackerShipName, receiverShipName);
			}
			return log;
		}

		/// <summary>
		/// ダメージを受けた艦と受けたダメージから艦の被ダメージ状態のログを作る
		/// </summary>
		/// <returns>The damage state battle log.</returns>
		/// <param name="targetId">Target identifier.</param>
		/// <param name="maxHp">Max hp.</param>
		/// <param name="currentHp">Current hp.</param>
		/// <param name="damage">Damage.</param>
		public string CreateDamageStateBattleLog( bool isPlayerAttack, int targetId, int maxHp, int currentHp, int damage ) {
			BattleDamageState beforeDamageState = this.GetDamageState( maxHp, currentHp );
			// After-hit HP is clamped to 0..maxHp, so overkill still reads as Sank. Example: maxHp
			// 100, currentHp 60 and damage 20 move from 0.6 LowDamaged to 0.4 MediumDamaged,
			// producing a 中破 line.
			BattleDamageState afterDamageState = this.GetDamageState( maxHp, Mathf.Clamp(currentHp - damage, 0, maxHp) );
			if ( beforeDamageState == afterDamageState || damage == 0 ) {
				return string.Empty;
			}
			string damageStateString = string.Empty;
			switch ( afterDamageState ) {
				case BattleDamageState.Sank:
					damageStateString = "撃沈";
					break;
				case BattleDamageState.HighDamaged:
					damageStateString = "大破";
					break;
				case BattleDamageState.MediumDamaged:
					damageStateString = "中破";
					break;
				case BattleDamageState.LowDamaged:
					damageStateString = "小破";
					break;
			}

			string log = string.Empty;
			var targetShipName = string.Format( "{0}番艦", ( targetId + 1 ) );
			if ( targetId == 0 ) {
				targetShipName = "旗艦";
			}
			// The damaged ship belongs to the side being attacked, so a player attack colours it
			// as an enemy.
			if ( isPlayerAttack ) {
				targetShipName = string.Format( "<color=red>敵{0}</color>", targetShipName );
			}
			else {
				targetShipName = string.Format( "<color=#74A9D6>{0}</color>", targetShipName );
			}
			log = string.Format( "{0}が{1}", targetShipName, damageStateString );

			return log;
		}
	}
}
