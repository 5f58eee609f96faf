/*
 * Declares the enums the battle code shares: phases, SD actions and effects, attack kinds, damage
 * states, cut scenes, air superiority, approach, entry, damage numbers and UI effects. Several of
 * them start at 1 or skip numbers. An integer therefore converts to a named member only when it
 * equals one of the listed values.
 */
namespace Marine.Battle
{
    //列定義
    public enum BattlePhase
    {
        /// <summary>
        /// Phases are numbered 1 to 7 in the order listed, so the default value 0 is not a named
        /// phase.
        /// </summary>
        Search = 1,     // 索敵
        Entry = 2,      // 交戦空域
        Encount = 3,    // 会敵
        Preemptive = 4, // 先制攻撃
        Battle = 5,     // 通常砲撃戦
        Escape = 6,     // 夜戦
        Result = 7,     // リザルト
    }

    // BattleSDの行動タイプ
    public enum BattleSDActionType
    {
        None = 0,
        Attack = 1,             // 通常攻撃
        Boost = 2,              // 高揚
        AntiAirCounter = 3,     // 対空カウンター
        AttackCounter = 4,      // 砲雷撃戦カウンター
        Heal = 5,               // 応急修理
        HealSickCounter = 6,    // 応急修理・改++カウンター
        Survive = 7,            // 轟沈生存発動
        AutoHealSick = 8,       // 小破・大破進撃
        SickDamage = 9,         // 小破以上ダメージ
        /// <summary>
        /// Switch is set apart at 100, away from the 0 to 9 run of the other actions.
        /// </summary>
        Switch = 100,           //味方⇔敵戦闘タイプ切り替え
    }

    // BattleSDの演出タイプ
    public enum BattleSDEffectType
    {
        AttackAndReceive = 1,   // 攻撃&被弾(boostはこれに含まれる)
        AttackOnly = 2,         // 攻撃のみ
        ReceiveOnly = 3,        // 被弾のみ
        BoostSkill = 4,         // ブーストスキル
    }

    public enum BattleSDAttackType
    {
        None = 0,
        Cannon,
        Torpedo,
        AirplaneBomb,
        DepthCharge,
    }

    /// <summary>
    /// Only Normal is given a value and the rest count on from it, so LowDamaged is 2 and Sank is
    /// 5, and 0 has no name.
    /// </summary>
    public enum BattleDamageState
    {
        Normal = 1,
        LowDamaged,     // 小破
        MediumDamaged,  // 中破
        HighDamaged,    // 大破
        Sank,           // 轟沈
    }

    public enum BattleCutSceneType
    {
        /// <summary>
        /// Values jump (1, 4, 5, 8, 11, 12, 13), so a member's position in the list does not give
        /// its number.
        /// </summary>
        None = 0,
        CannonAttack = 1,       // 砲撃演出
        AirplaneBombAttack = 4, // 空対艦演出
        SubmarineTorpedoAttack = 5,
        DestroyShipTorpedoAttack = 8,
        AntiAirGunCounter = 11,
        CannonCounter = 12,
        TorpedoCounter = 13,
    }

    public enum BattleAirSuperiorityType
    {
        None = 0,
        VeryHigh,
        High,
        Normal,
        Low,
        VeryLow
    }

    public enum BattleApproachType
    {
        TAdvantage1 = 1,// T字有利1
        Parallel1 = 2,// 並行1
        Reverse1 = 3,// 反航戦1
        TDisadvantage1 = 4,// T字不利1
    }

    public enum BattleEntryType
    {
        Normal = 1,
        PlayerFirstAttack = 2,  // 味方先制攻撃
        EnemyFirstAttack = 3,   // 敵先制攻撃
    }

    public enum BattleDamageNumberType
    {
        NormalDamage = 1,
        LargeDamage = 2,
    }

    public enum BattleUIEffectType
    {
        None = 0,
        FireSpread, // 炎上拡大
        Broken, // 轟沈
        Recovery // 応急修理発動
    }
}
