/*
 * Runs a ship's crew skills at three points in a battle: at the start of a turn
 * (JudgeBoostSkillInvoke), when the ship would sink (ProcessSurviveCounter), and after damage or a
 * status ailment (ProcessHealCounter). Each method scans the ship's crew skills in list order,
 * looks up the master row by skill id, keeps rows whose Timing matches, and rolls FiringRate with
 * CheckRandom. The two counter methods return after the first skill that takes effect, or null
 * when none does. Only the sinking check uses the shared static key list, and Init empties that
 * list.
 */
using VELBEVEX;

using System;
using System.Linq;
using System.Collections.Generic;
using Marine;

namespace Marine.Battle.Logic
{
/// <summary>
/// 攻撃時のクルー効果処理管理クラス
/// </summary>
public class BattleLogicCrewSkillManager
{
	/// <summary>
    /// 攻撃時のクルー使用スキル重複を避けるための情報
	/// </summary>
    private static System.Collections.Generic.List<string> invokedSkillStringList = new System.Collections.Generic.List<string>();

    /// <summary>
    /// Result of a counter skill returned to the caller. Fields that a method does not set stay at
    /// their defaults; for example, ProcessSurviveCounter sets neither CrewId nor UiEffectId.
    /// </summary>
    public class InvokedCounterData
    {
        public BattleSDActionType SDActionType { get; set; }

        public int CounterEffectValue { get; set; }

        public int MasterId { get; set; }

        public int EffectType { get; set; }

        public int Level { get; set; }

        public int CrewId { get; set; }

        public int SkillVoiceId { get; set; }

        public int UiEffectId { get; set; }
    }

    /// <summary>
    /// One fired start-of-turn skill. EffectValue carries the amount healed and is 0 for any other
    /// effect.
    /// </summary>
    public struct InvokedCrewSkillData
    {
        public int SkillId { get; set; }
        public int CrewId { get; set; }
        public BattleLogicSkillManager.EffectTypeEnum EffectType { get; set; }
        public int EffectValue { get; set; }
    }

    /// <summary>
    /// スキル使用済み人物情報を初期化
    /// </summary>
    public static void Init()
    {
        // Without this call, keys from an earlier battle stay in the list, and a matching skill,
        // crew member and turn number would be treated as already used.
        invokedSkillStringList.Clear();
    }

    /// <summary>
    /// 通常スキルの発動判定、効果処理
    /// </summary>
    public static List<InvokedCrewSkillData> JudgeBoostSkillInvoke(BattleLogicShipData actorShip)
    {
        List<InvokedCrewSkillData> invokedCrewSkillDataList = new List<InvokedCrewSkillData>();
        // 勝利した艦の搭乗員をチェック
        foreach (BattleLogicShipData.EmbarkedCrewData.CrewSkill crewSkill in actorShip.GetCrewSkillList())
        {
            BattleLogicMasterModel.CrewSkillMaster crewSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewSkillMasterById(crewSkill.SkillId);
            // A skill id with no master row is skipped silently.
            if (crewSkillMaster != null && crewSkillMaster.Timing == (int)BattleLogicSkillManager.TimingEnum.BeginningOfTurn)
            {
                // 発動確認
                bool invokeResult = BattleLogicMasterModel.CheckRandom(crewSkill.FiringRate);
                if (invokeResult)
                {
                    // 効果処理
                    BattleLogicSkillManager.EffectTypeEnum effectType = (BattleLogicSkillManager.EffectTypeEnum)crewSkillMaster.EffectType1;
                    int healValue = 0;
                    // Heal changes HP now. CureDebuff changes nothing here but is still reported.
                    // Every other effect goes to AddStatusComplementData and is reported with
                    // EffectValue 0.
                    if (effectType == BattleLogicSkillManager.EffectTypeEnum.Heal)
                    {
                        // 回復
                        if (actorShip.Hp < actorShip.MaxHp)
                        {
                            // EffectValue1 is in thousandths of MaxHp and uses integer division,
                            // so MaxHp 1200 with EffectValue1 150 gives 1200*150/1000 = 180.
                            healValue = (actorShip.MaxHp * ((int)crewSkillMaster.EffectValue1)) / 1000;
                            actorShip.Heal(healValue);
                        }
                        else
                        {
                            // At full HP the fired heal is dropped and not reported, even though
                            // the roll succeeded.
                            continue;
                        }
                    }
                    else if (effectType == BattleLogicSkillManager.EffectTypeEnum.CureDebuff)
                    {
                        // 解除
                    }
                    else
                    {
                        // バフ・デバフ系
                        actorShip.AddStatusComplementData(1, effectType, crewSkillMaster.EffectValue1, (BattleLogicSkillManager.EffectLogicEnum)crewSkillMaster.EffectLogic1);
                    }

                    // スキル発動情報を追加
                    invokedCrewSkillDataList.Add(new InvokedCrewSkillData()
                    {
                        SkillId = crewSkillMaster.MasterId,
                        CrewId = crewSkill.CrewId,
                        EffectType = effectType,
                        EffectValue = healValue
                    });
                }
            }
        }
        // The list is empty when no skill fired, and it holds every fired skill, not just the
        // first.
        return invokedCrewSkillDataList;
    }

    /// <summary>
    /// 撃沈を免れるスキルをチェックし
    /// </summary>
    public static InvokedCounterData ProcessSurviveCounter(BattleLogicShipData actorShip, int turn)
    {
        // 勝利した艦の搭乗員をチェック
        foreach (BattleLogicShipData.EmbarkedCrewData.CrewSkill crewSkill in actorShip.GetCrewSkillList())
        {
            BattleLogicMasterModel.CrewSkillMaster crewSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewSkillMasterById(crewSkill.SkillId);
            if (crewSkillMaster != null && crewSkillMaster.Timing == (int)BattleLogicSkillManager.TimingEnum.Sank)
            {
                // 発動確認
                bool invokeResult = BattleLogicMasterModel.CheckRandom(crewSkill.FiringRate);

                // The roll above happens before the duplicate check, so a skill already used this
                // turn still consumes a random draw.
                var invokedString = GetSkillInvokedString(
                    turn,
                    crewSkillMaster.MasterId,
                    crewSkill.CrewId
                );
                // The key includes the turn, so one crew member's skill can save the ship once per
                // turn and again in a later turn.
                if (invokeResult && !invokedSkillStringList.Contains(invokedString))
                {
                    // 効果処理
                    invokedSkillStringList.Add(invokedString);
                    actorShip.AvoidSinking();
                    LHDebug.Log(string.Format("★{0}が撃沈を免れた！ {1}", actorShip.Name, invokedString));

                    // CounterEffectValue is a fixed 1, not an HP amount.
                    return new InvokedCounterData()
                    {
                        SDActionType = BattleSDActionType.Heal,
                        CounterEffectValue = 1,
                        MasterId = crewSkillMaster.MasterId,
                        EffectType = crewSkillMaster.EffectType1
                    };
                }
            }
        }

        // Null means no skill prevented sinking.
        return null;
    }

    /// <summary>
    /// 回復カウンタースキルのカウンター処理判定
    /// </summary>
    public static InvokedCounterData ProcessHealCounter(BattleLogicShipData actorShip)
    {
        // 勝利した艦の搭乗員をチェック
        foreach (BattleLogicShipData.EmbarkedCrewData.CrewSkill crewSkill in actorShip.GetCrewSkillList())
        {
            BattleLogicMasterModel.CrewSkillMaster crewSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewSkillMasterById(crewSkill.SkillId);
            /** 回復 */
            if (crewSkillMaster != null && crewSkillMaster.Timing == (int)BattleLogicSkillManager.TimingEnum.Damaged)
            {
                // 発動確認
                bool invokeResult = BattleLogicMasterModel.CheckRandom(crewSkill.FiringRate);
                // A roll that succeeds on a non-heal effect, or while HP is full, falls through,
                // and the loop moves to the next skill.
                if (invokeResult)
                {
                    // 回復
                    if ((int)crewSkillMaster.EffectType1 == (int)BattleLogicSkillManager.EffectTypeEnum.Heal && actorShip.Hp < actorShip.MaxHp)
                    {
                        // Uses the same per-thousand formula as the start-of-turn heal, so MaxHp
                        // 800 with EffectValue1 50 heals 40.
                        int healValue = (actorShip.MaxHp * ((int)crewSkillMaster.EffectValue1)) / 1000;
                        actorShip.Heal(healValue);

                        VELBEVEX.LHDebug.Log(string.Format("★{0}がカウンター！{1}回復！", actorShip.Name, healValue));

                        return new InvokedCounterData()
                        {
                            SDActionType = BattleSDActionType.Heal,
                            CounterEffectValue = healValue,
                            MasterId = crewSkillMaster.MasterId,
                            EffectType = crewSkillMaster.EffectType1,
                            UiEffectId = (int)BattleUIEffectType.Recovery,
                            CrewId = crewSkill.CrewId
                        };
                    }
                }
            }
            /** 状態異常 */
            if (crewSkillMaster != null && crewSkillMaster.Timing == (int)BattleLogicSkillManager.TimingEnum.GotSick)
            {
                // 発動確認
                bool invokeResult = BattleLogicMasterModel.CheckRandom(crewSkill.FiringRate);
                // Only a cure that matches an ailment the ship has takes effect; otherwise
                // continue moves to the next skill without a result.
                if (invokeResult)
                {
                    // 状態異常解除確認
                    if ((int)crewSkillMaster.EffectType1 == (int)BattleLogicSkillManager.EffectTypeEnum.CureFirespread && actorShip.IsFire())
                    {
                        actorShip.RemoveSickData(BattleLogicSkillManager.EffectTypeEnum.Firespread);
                        actorShip.GetDamage(0);
                    }
                    else if ((int)crewSkillMaster.EffectType1 == (int)BattleLogicSkillManager.EffectTypeEnum.CureBroken && actorShip.IsBroken())
                    {
                        actorShip.RemoveSickData(BattleLogicSkillManager.EffectTypeEnum.Break);
                        actorShip.GetDamage(0);
                    }
                    else
                    {
                        continue;
                    }

                    VELBEVEX.LHDebug.Log(string.Format("★{0}がカウンター！{1}", actorShip.Name, crewSkillMaster.Name));

                    return new InvokedCounterData()
                    {
                        SDActionType = BattleSDActionType.HealSickCounter,
                        MasterId = crewSkillMaster.MasterId,
                        EffectType = crewSkillMaster.EffectType1,
                        UiEffectId = (int)BattleUIEffectType.Recovery
                    };
                }
            }
        }

        // The first skill that takes effect ends the scan, so crew list order decides which single
        // counter is returned. Null means none took effect.
        return null;
    }

    /// <summary>
    /// スキル使用済み人物情報のフォーマットを作成
    /// </summary>
    public static string GetSkillInvokedString(int turn, int masterId, int crewId)
    {
        // The turn goes last in the string although it is the first parameter, so (3, 1001, 7)
        // gives "CrewSkill_1001_7_3".
        return string.Format("CrewSkill_{0}_{1}_{2}", masterId, crewId, turn);
    }

}
}
