/*
 * Base model for one evolution. It holds the required money and materials, the before and after
 * stats and the added skills, and declares the three loaders that subclasses implement.
 */
using MsgPack.Serialization;
using VELBEVEX.Text;
using System;

/// <summary>
/// 強化用
/// </summary>
namespace Marine.Menu.Enhance
{
  public abstract class EnhanceEvolutionModelBase
  {
    public enum AddSkillState
    {
      None = 1,
      AddSlot = 2,
      AddSkill = 3,
      AddFlagSkill = 4,
      EnhanceFlagSkill = 5
    }

    public class AddSkillData
    {
      public AddSkillState State;
      public string Name;
      public SkillModel SkillModel;
    }

    public class EvolutionData
    {
      public int Rarity { get; set; }
      public int MaxLevel { get; set; }
      public int Level { get; set; }
      public int Capability { get; set; }
      public int CrewSlot { get; set; }
      public int PartsSlot { get; set; }
      public int Cost { get; set; }
      public int Aircraft { get; set; }
    }

    /// <summary>
    /// Read from ItemManager on each access, so it reflects the current money rather than a stored
    /// value.
    /// </summary>
    public int Currency { get { return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney).Quantity; } }
    public int NeedCurrency { get; protected set; }

    public ItemModel[] NeedMaterialList { get; protected set; }

    public EvolutionData Before { get; protected set; }
    public EvolutionData After { get; protected set; }
    public AddSkillData[] SkillData { get; protected set; }

    /// <summary>
    /// Per-ship evolution states; the evolution screen and the ship list treat ShortLevel and
    /// ShortMaterial as blocking and show matching warnings, and the ship list orders Enable ships
    /// first.
    /// </summary>
    public enum State
    {
      Enable = 1,
      ShortLevel,
      ShortMaterial,
      Expedition,
    }

    public abstract void LoadList(ConnectCompletedDelegate completedEvent, System.Action errorEvent);
    public abstract void LoadInfo(ConnectCompletedDelegate completedEvent, Action errorEvent);
    public abstract void LoadEvolution(ConnectCompletedDelegate completedEvent, Action<VELBEVEX.Network.NetworkResultCode> errorEvent);
  }
}
