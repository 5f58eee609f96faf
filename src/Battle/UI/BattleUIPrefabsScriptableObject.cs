/*
 * Holds references to the UI prefabs used by battle presentations, set in the inspector of an
 * asset created from the ScriptableObject/Battle/BattleUIPrefabs menu. Every field is private and
 * serialized, with only a read-only property in front of it, so code can read the references but
 * changing one means editing the asset. A slot left empty in the asset comes back as null from its
 * property.
 */
using UnityEngine;

namespace Marine.Battle.UI
{
    /// <summary>
    /// バトルのUIプレハブスクリプトアブルオブジェクトのデータベース
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleUIPrefabs", fileName = "BattleUIPrefabs", order = 99999)]
    public class BattleUIPrefabsScriptableObject : ScriptableObject
    {
        /// <summary>
        /// 旗艦スキルUIのプレハブ
        /// </summary>
        [SerializeField]
        [Header("エントリーの旗艦スキル、フレンド旗艦スキルUIプレハブ")]
        private RectTransform entrySkillWindowPrefab;

        /// <summary>
        /// エンカウントの敵旗艦スキルUI
        /// </summary>
        [SerializeField]
        [Header("エンカウントの敵旗艦技プレハブ")]
        private RectTransform encountEnemySkillWindowPrefab;

        /// <summary>
        /// エンカウントの敵艦の情報UI
        /// </summary>
        [SerializeField]
        [Header("エンカウント時の敵艦情報UIプレハブ")]
        private RectTransform encountEnemyShipInfoWindowPrefab;

        /// <summary>
        /// 第一撃成功／失敗の情報UI
        /// </summary>
        [SerializeField]
        [Header("先制攻撃成功／失敗情報UIプレハブ")]
        private RectTransform firstAttackWindowPrefab;

        /// <summary>
        /// 制空権の情報UI
        /// </summary>
        [SerializeField]
        [Header("制空権結果情報UIプレハブ")]
        private RectTransform airSuperiorityWindowPrefab;

        /// <summary>
        /// 会敵方法の情報UI
        /// </summary>
        [SerializeField]
        [Header("会敵方法情報UIプレハブ")]
        private RectTransform approarchTypeWindowPrefab;

        /// <summary>
        /// 必殺スキルのスキル名のUI
        /// </summary>
        [SerializeField]
        [Header("必殺技の名称UIプレハブ")]
        private RectTransform specialSkillWindowPrefab;

        /// <summary>
        /// 通常スキルのスキル名のUI
        /// </summary>
        [SerializeField]
        [Header("スキルの名称UIプレハブ")]
        private RectTransform miniSkillWindowPrefab;

        /// <summary>
        /// 小破UI
        /// </summary>
        [SerializeField]
        [Header("小破UIプレハブ")]
        private RectTransform lowDamageUIPrefab;

        /// <summary>
        /// 中破UI
        /// </summary>
        [SerializeField]
        [Header("中破UIプレハブ")]
        private RectTransform mediumDamageUIPrefab;

        /// <summary>
        /// 大破UI
        /// </summary>
        [SerializeField]
        [Header("大破UIプレハブ")]
        private RectTransform highDamageUIPrefab;

        /// <summary>
        /// 撃沈UI
        /// </summary>
        [SerializeField]
        [Header("撃沈UIプレハブ")]
        private RectTransform sinkingTextUIPrefab;

        /// <summary>
        /// ダメージ数値（小）
        /// </summary>
        [SerializeField]
        [Header("ダメージ数字（小）プレハブ")]
        private RectTransform damageImageMiniPrefab;

        /// <summary>
        /// ダメージ数値（中）
        /// </summary>
        [SerializeField]
        [Header("ダメージ数字（中）プレハブ")]
        private RectTransform damageImagePrefab;

        /// <summary>
        /// ダメージ数値（大）
        /// </summary>
        [SerializeField]
        [Header("ダメージ数字（大）プレハブ")]
        private RectTransform damageImageLargePrefab;

        /// <summary>
        /// クリティカル表示
        /// </summary>
        [SerializeField]
        [Header("クリティカル表示プレハブ")]
        private RectTransform criticalImagePrefab;

        /// <summary>
        /// 回復量
        /// </summary>
        [SerializeField]
        [Header("回復数字プレハブ")]
        private RectTransform healAmountPrefab;

        /// <summary>
        /// 延焼演出
        /// </summary>
        [SerializeField]
        [Header("延焼演出")]
        private RectTransform fireSpreadPrefab;
        /// <summary>
        /// 破損演出
        /// </summary>
        [SerializeField]
        [Header("破損演出")]
        private RectTransform brokenPrefab;
        /// <summary>
        /// 復旧演出
        /// </summary>
        [SerializeField]
        [Header("復旧演出")]
        private RectTransform recoveryPrefab;

        /// <summary>
        /// SDバトルでのプレイヤースキルのカットイン
        /// </summary>
        [SerializeField]
        [Header("SDバトルでのプレイヤースキルカットインUIプレハブ")]
        private RectTransform sdSkillCutInPlayerPrefab;

        /// <summary>
        /// SDバトルでの敵のスキルのカットイン
        /// </summary>
        [SerializeField]
        [Header("SDバトルでの敵スキルカットインUIプレハブ")]
        private RectTransform sdSkillCutInEnemyPrefab;

        /// <summary>
        /// カットシーンでのカットイン
        /// </summary>
        [SerializeField]
        [Header("カットシーンでのカットインUIプレハブ")]
        private RectTransform cutSceneSkillCutInPrefab;

        /// <summary>
        /// エントリースキルウィンドウウプレハブ
        /// </summary>
        public RectTransform EntrySkillWindowPrefab
        {
            // One prefab serves both the entry flagship skill and the friend flagship skill, as
            // the field's header states, so a change to it shows in both.
            get { return this.entrySkillWindowPrefab; }
        }

        /// <summary>
        /// エンカウントの敵スキルウィンドウの
        /// </summary>
        public RectTransform EncountEnemySkillWindowPrefab
        {
            // Shown at encounter for the enemy flagship's skill, separate from the entry skill
            // window above.
            get { return this.encountEnemySkillWindowPrefab; }
        }

        /// <summary>
        /// エンカウントの敵艦情報ウィンドウのプレハブ
        /// </summary>
        public RectTransform EncountEnemyShipInfoWindowPrefab
        {
            // Enemy ship information at encounter has its own prefab, independent of the enemy
            // skill window.
            get { return this.encountEnemyShipInfoWindowPrefab; }
        }

        /// <summary>
        /// 最初に成功するかしないかを表示するためのウィンドウのプレハブ
        /// </summary>
        public RectTransform FirstAttackWindowPrefab
        {
            // Success and failure of the first strike share this one prefab instead of having one
            // each.
            get { return firstAttackWindowPrefab; }
        }

        /// <summary>
        /// 制空権の結果を表示するためのウィンドウのプレハブ
        /// </summary>
        public RectTransform AirSuperiorityWindowPrefab
        {
            // Returns the air-superiority result prefab; like every property here it gives the
            // same reference to each caller.
            get { return airSuperiorityWindowPrefab; }
        }

        /// <summary>
        /// 会敵の優劣を表示するためのウィンドウのプレハブ
        /// </summary>
        public RectTransform ApproachTypeWindowPrefab
        {
            // The backing field is spelled approarch; Unity stores the value under the field name,
            // so renaming the field without a FormerlySerializedAs attribute would empty this slot
            // in existing assets.
            get { return approarchTypeWindowPrefab; }
        }

        /// <summary>
        /// 必殺スキルのスキルの表示のプレハブ
        /// </summary>
        public RectTransform SpecialSkillWindowPrefab
        {
            // Special-attack names and ordinary skill names use different prefabs; this one is for
            // the special attack.
            get { return this.specialSkillWindowPrefab; }
        }

        /// <summary>
        /// 通常スキルのスキル名ウィンドウのプレハブ
        /// </summary>
        public RectTransform MiniSkillWindowPrefab
        {
            // Counterpart of SpecialSkillWindowPrefab for ordinary skill names.
            get { return this.miniSkillWindowPrefab; }
        }

        /// <summary>
        /// 小破のウィンドウ表示のプレハブ
        /// </summary>
        public RectTransform LowDamageUIPrefab
        {
            // The three damage-state prefabs line up with the low, medium and high names of
            // BattleDamageState used by the voice manager.
            get { return this.lowDamageUIPrefab; }
        }

        /// <summary>
        /// 中破の UIプレハブ
        /// </summary>
        public RectTransform MediumDamageUIPrefab
        {
            // Medium-damage display, the middle one of the three damage-state prefabs.
            get { return this.mediumDamageUIPrefab; }
        }

        /// <summary>
        /// 大破の UIプレハブ
        /// </summary>
        public RectTransform HighDamageUIPrefab
        {
            // High-damage display; sinking has its own prefab below instead of reusing this one.
            get { return this.highDamageUIPrefab; }
        }

        /// <summary>
        /// 撃沈時の　ＵＩプレハブ
        /// </summary>
        public RectTransform SinkingTextUIPrefab
        {
            // Sinking text display, kept apart from the three damage-state prefabs.
            get { return this.sinkingTextUIPrefab; }
        }

        /// <summary>
        /// 小さいダメージ表示のプレハブ
        /// </summary>
        public RectTransform DamageImageMiniPrefab
        {
            // Damage numbers come as three separate prefabs, small, medium and large; this is the
            // small one.
            get { return this.damageImageMiniPrefab; }
        }

        /// <summary>
        /// 通常のダメージ表示のプレハブ
        /// </summary>
        public RectTransform DamageImagePrefab
        {
            // Medium damage-number prefab, the one without a size suffix in its name.
            get { return this.damageImagePrefab; }
        }

        /// <summary>
        /// 大きいダメージ表示のプレハブ
        /// </summary>
        public RectTransform DamageImageLargePrefab
        {
            // Large damage-number prefab, the third of the size set.
            get { return this.damageImageLargePrefab; }
        }

        /// <summary>
        /// クリティカル表示のプレハブ
        /// </summary>
        public RectTransform CriticalImagePrefab
        {
            // Critical marker, a prefab separate from the damage-number prefabs.
            get { return this.criticalImagePrefab; }
        }

        /// <summary>
        /// 回復量表示のプレハブ
        /// </summary>
        public RectTransform HealAmountPrefab
        {
            // Heal amounts use their own number prefab, not one of the damage-number sizes.
            get { return this.healAmountPrefab; }
        }

        /// <summary>
        /// 延焼演出のプレハブ
        /// </summary>
        public RectTransform FireSpreadPrefab
        {
            // Fire-spread effect, one of three status-effect prefabs together with broken and
            // recovery.
            get { return this.fireSpreadPrefab; }
        }

        /// <summary>
        /// 破損演出のプレハブ
        /// </summary>
        public RectTransform BrokenPrefab
        {
            // Broken effect, the second of the status-effect prefabs.
            get { return this.brokenPrefab; }
        }

        /// <summary>
        /// 復旧演出のプレハブ
        /// </summary>
        public RectTransform RecoveryPrefab
        {
            // Recovery effect, the last of the three status-effect prefabs.
            get { return this.recoveryPrefab; }
        }

        /// <summary>
        /// SDのプレイヤースキルのカットイン演出のプレハブ
        /// </summary>
        public RectTransform SdSkillCutInPlayerPrefab
        {
            // Player and enemy skill cut-ins in the SD battle are split into two prefabs; this one
            // is the player's.
            get { return this.sdSkillCutInPlayerPrefab; }
        }

        /// <summary>
        /// SDの敵のスキルのカットイン演出のプレハブ
        /// </summary>
        public RectTransform SdSkillCutInEnemyPrefab
        {
            // Enemy side of the SD skill cut-in pair.
            get { return this.sdSkillCutInEnemyPrefab; }
        }

        /// <summary>
        /// カットシーンのカットイン演出のプレハブ
        /// </summary>
        public RectTransform CutSceneSkillCutInPrefab
        {
            // Cut-in used inside cut-scenes, distinct from both SD battle cut-ins.
            get { return this.cutSceneSkillCutInPrefab; }
        }
    }
}
