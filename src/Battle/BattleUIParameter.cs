/*
 * A ScriptableObject asset holding the display heights and timings for battle UI elements:
 * flagship and friend skill windows in the entry phase, enemy info in the encounter phase, special
 * skill names, ship info plates, damage numbers and critical images. Each value is a serialized
 * field read through a getter-only property.
 */
using UnityEngine;

namespace Marine.Battle
{
	/// <summary>
	/// バトルで使用するUI用のパラメーター
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleUIParameter", fileName = "BattleUIParameter", order = 9999)]
	public class BattleUIParameter : ScriptableObject
	{
		/// <summary>
		/// Flagship and friend flagship skill UI use separate heights (300 and 200 by default), so
		/// the two windows do not overlap at those settings.
		/// </summary>
		[SerializeField, Header("エントリーフェーズで旗艦スキルUI表示高さ")]
		private float entryMainShipSkillUIHeight = 300f;         // エントリーフェーズで旗艦スキルUI表示高さ
		[SerializeField, Header("エントリーフェーズでフレンド旗艦スキルUI表示高さ")]
		private float entryFriendMainShipSkillUIHeight = 200f;   // エントリーフェーズでフレンド旗艦スキルUI表示高さ
		[SerializeField, Header("エントリーフェーズで旗艦スキルとフレンド旗艦スキル表示の間ディレイ")]
		private float entryMainSkillDelay = 0.4f;   // エントリーフェーズで旗艦スキルとフレンド旗艦スキル表示の間ディレイ
		[SerializeField, Header("エントリーフェーズ旗艦スキルウィンドウ表示秒数")]
		private float entryMainSkillWindowStayDuration = 3.0f;   // エントリーフェーズ旗艦スキルウィンドウ表示秒数

		/// <summary>
		/// This delay applies between the skill displays of each ship, as opposed to the flagship
		/// and friend-skill delay above.
		/// </summary>
		[SerializeField, Header("エントリフェーズで艦ごとのスキル表示の間ディレイ")]
		private float entryShipSkillDelay = 0.4f;   // エントリーフェーズで艦ごとのスキル表示の間ディレイ

		[SerializeField, Header("エンカウントフェーズで敵艦情報表示の間ディレイ")]
		private float encountEnemyInfoDelay = 0.4f;   // エンカウントフェーズで敵艦情報表示の間ディレイ
		[SerializeField, Header("エンカウントフェーズで敵艦情報ウィンドウ表示秒数")]
		private float encountEnemyInfoWindowStayDuration = 3.5f;   // エンカウントフェーズで敵艦情報ウィンドウ表示秒数

		/// <summary>
		/// This is the only negative default (-200), which places enemy info on the opposite side
		/// of zero from the other positive heights.
		/// </summary>
		[SerializeField, Header("エンカウントフェーズで敵艦情報を表示する高さ")]
		private float encountEnemyInfoUIHeight = -200f;   // エンカウントフェーズで敵艦情報UI表示高さ

		[SerializeField, Header("必殺技名称UI表示高さ")]
		private float specialSkillUIHeight = 200f;   // 必殺技名称UI表示高さ


		[SerializeField, Header("SDバトル上艦情報プレート表示高さ")]
		private float shipBaseInfoShowHeight = 80f;   // 艦情報プレート表示高さ

		/// <summary>
		/// The damage number (40) and critical image (60) heights are separate values. With the
		/// defaults, the critical image sits 20 higher.
		/// </summary>
		[SerializeField, Header("艦のダメージ数字を表示するy位置")]
		private float damageImageShowHeight = 40f;       // 艦のダメージ数字を表示するy位置



		[SerializeField, Header("クリティカル画像を表示する位置")]
		private float criticalImageShowHeight = 60f;       // クリティカル画像を表示する位置

		public float EntryMainShipSkillUIHeight
		{
			get { return entryMainShipSkillUIHeight; }
		}
		/// <summary>
		/// The property name leaves out "Skill", but it returns entryFriendMainShipSkillUIHeight.
		/// </summary>
		public float EntryFriendMainShipUIHeight
		{
			get { return entryFriendMainShipSkillUIHeight; }
		}
		public float EntryMainSkillDelay
		{
			get { return entryMainSkillDelay; }
		}
		public float EntryMainSkillWindowStayDuration
		{
			get { return entryMainSkillWindowStayDuration; }
		}
		public float EntryShipSkillDelay
		{
			get { return entryShipSkillDelay; }
		}

		public float EncountEnemyInfoDelay
		{
			get { return encountEnemyInfoDelay; }
		}
		public float EncountEnemyInfoWindowStayDuration
		{
			get { return encountEnemyInfoWindowStayDuration; }
		}
		public float EncountEnemyInfoUIHeight
		{
			get { return encountEnemyInfoUIHeight; }
		}

		public float SpecialSkillUIHeight
		{
			get { return specialSkillUIHeight; }
		}


		/// <summary>
		/// 艦情報プレート表示高さ
		/// </summary>
		public float ShipBaseInfoShowHeight
		{
			get { return shipBaseInfoShowHeight; }
		}
		/// <summary>
		/// 艦のダメージ数字を表示するy位置
		/// </summary>
		public float DamageImageShowHeight
		{
			get { return damageImageShowHeight; }
		}

		/// <summary>
		/// クリティカル画像を表示する位置
		/// </summary>
		public float CriticalImageShowHeight
		{
			get { return criticalImageShowHeight; }
		}

	}
}
