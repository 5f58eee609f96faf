/*
 * Holds one factory dock's production state. It is built from either ship-dock or parts-dock list
 * data and refreshed in place by the SetData overloads when a build starts or completes. Ship-side
 * paths fill ShipMaster and ShipModel, and parts-side paths fill PartsMaster and PartsModel, so
 * each network path sets only one of the two pairs. Every network constructor and SetData ends by
 * handing the dock to the shared CompleteTimeKeeper on GameModel, after all fields are assigned.
 * IsCompleted compares CompleteTime with TimeManager's current time on every read and caches
 * nothing.
 */
using System;
using System.Linq;

namespace Marine.Menu.Factory
{
  public class FactoryDockModel
  {
    #region プロパティ

    public int Id { get; private set; }

    public FactoryState State { get; private set; }

    public int CompleteSeconds { get; private set; }

    public long CompleteTime { get; private set; }

    public int ShortcutIngot { get; private set; }

    public ItemModel ShortcutTicket { get; private set; }

    public int UnlockLevel { get; private set; }

    public ShipMasterModel ShipMaster { get; private set; }

    public PartsMasterModel PartsMaster { get; private set; }

    public ShipModel ShipModel { get; private set; }

    public PartsModel PartsModel { get; private set; }

    /// <summary>
    /// True once the current time reaches CompleteTime. For example, a CompleteTime of 0 compared
    /// with any current time of 0 or more gives true.
    /// </summary>
    public bool IsCompleted
    {
      get { return SingletonClass<TimeManager>.Instance.GetCurrentTime() >= CompleteTime; }
    }

    public string DockName { get; private set; }

    #endregion //プロパティ
    /// <summary>
    /// Shared by every instance the parameterless constructor creates; each call reads it for Id
    /// and for the state choice, then increments it.
    /// </summary>
    private static int debugId = 0;

    #region コンストラクタ

    public FactoryDockModel()
    {
      Id = debugId;
      CompleteTime = 0;
      ShortcutIngot = 10;
      ShortcutTicket = new ItemModel();
      ShortcutTicket.Consume(ShortcutTicket.Quantity - 1);
      UnlockLevel = 30;
      // The shared counter cycles the state: 0 selects case 1 (Empty), 1 gives Complete, 2 gives
      // Working, 3 gives Locked, and 4 wraps back to Empty.
      switch (debugId % 4 + 1)
      {
        case 1:
          State = FactoryState.Empty;
          break;
        case 2:
          State = FactoryState.Complete;
          ShipModel = new ShipModel();
          PartsModel = new PartsModel();
          CompleteTime = 0;
          break;
        case 3:
          State = FactoryState.Working;
          ShipModel = new ShipModel();
          PartsModel = new PartsModel();
          // Working docks finish 1000 TimeManager time units after construction, so IsCompleted
          // stays false until then.
          CompleteTime = SingletonClass<TimeManager>.Instance.GetCurrentTime() + 1000;
          break;
        case 4:
          State = FactoryState.Locked;
          break;
      }
      debugId++;
    }

    public FactoryDockModel(VELBEVEX.Network.FactoryShipList.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      // Enum.ToObject does not check that the number is a defined FactoryState, so an unknown
      // server value is stored as is.
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      UnlockLevel = data.UnlockLevel;
      ShipMaster = new ShipMasterModel(data.Ship);
      ShipModel = new ShipModel(ShipMaster);
      DockName = GetDockName(true, Id);
      // Called last so the keeper receives this dock with every field already assigned.
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateShipDock(this);
    }

    public FactoryDockModel(VELBEVEX.Network.FactoryPartsList.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      UnlockLevel = data.UnlockLevel;
      PartsMaster = new PartsMasterModel(data.Parts);
      PartsModel = new PartsModel(PartsMaster);
      DockName = GetDockName(false, Id);
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdatePartsDock(this);
    }

    #endregion //コンストラクタ

    #region 不透明なメソッド

    /// <summary>
    /// Unlike the constructors, the SetData overloads leave UnlockLevel and DockName alone, so
    /// those keep the values set when the dock was built.
    /// </summary>
    public void SetData(VELBEVEX.Network.FactoryShipStart.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      ShipMaster = new ShipMasterModel(data.Ship);
      ShipModel = new ShipModel(ShipMaster);
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateShipDock(this);
    }

    public void SetData(VELBEVEX.Network.FactoryShipCompleted.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      ShipMaster = new ShipMasterModel(data.Ship);
      ShipModel = new ShipModel(ShipMaster);
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdateShipDock(this);
    }

    public void SetData(VELBEVEX.Network.FactoryPartsStart.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      PartsMaster = new PartsMasterModel(data.Parts);
      PartsModel = new PartsModel(PartsMaster);
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdatePartsDock(this);
    }

    public void SetData(VELBEVEX.Network.FactoryPartsCompleted.ResponseBody.BasicData.FactoryData data)
    {
      Id = data.Id;
      State = (FactoryState)Enum.ToObject(typeof(FactoryState), data.State);
      CompleteSeconds = data.CompleteSeconds;
      CompleteTime = data.CompleteTime;
      ShortcutIngot = data.ShortcutIngot;
      ShortcutTicket = new ItemModel(data.ShortcutTicket);
      PartsMaster = new PartsMasterModel(data.Parts);
      PartsModel = new PartsModel(PartsMaster);
      SingletonClass<GameModel>.Instance.CompleteTimeKeeper.UpdatePartsDock(this);
    }

    /// <summary>
    /// Chooses how a speed-up is paid. The ticket is returned when the player holds at least the
    /// required count; otherwise the result is a new ItemModel over the ingot total with quantity
    /// ShortcutIngot. Example: the ticket needs 2 and the player holds 1, so the ingot item is
    /// returned. A null ticket record also falls through to ingots.
    /// </summary>
    public ItemModel GetShortcutItem()
    {
      ItemModel imTicket = SingletonClass<ItemManager>.Instance.GetItemModel(ShortcutTicket.Type, ShortcutTicket.Id);
      if (imTicket != null && imTicket.Quantity >= ShortcutTicket.Quantity)
      {
        return ShortcutTicket;
      }
      ItemModel imIngot = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
      return new ItemModel(imIngot, ShortcutIngot);
    }

    /// <summary>
    /// Id 1 and every id outside 2 to 4, such as 0 or 5, take the first dock-number text. The
    /// chosen suffix is then placed into the ship or parts name template.
    /// </summary>
    public static string GetDockName(bool isShip, int id)
    {
      string suffix = string.Empty;
      switch (id)
      {
        case 1:
        default:
          suffix = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNumber1);
          break;
        case 2:
          suffix = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNumber2);
          break;
        case 3:
          suffix = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNumber3);
          break;
        case 4:
          suffix = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNumber4);
          break;
      }

      if (isShip)
        return string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNameShip), suffix);
      else
        return string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Factory.DockNameParts), suffix);
    }

    #endregion //不透明なメソッド

    #region 非公開メソッド

    /// <summary>
    /// Looks in the ship keeper list for an entry with this dock's Id and updates it. A new entry
    /// is added only when none matches, so repeated calls for one Id never add a second entry.
    /// </summary>
    private void UpdateShipCompleteTimeKeeper()
    {
      System.Collections.Generic.List<FactoryCompleteTimeKeeper> shipList = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryShipList;
      FactoryCompleteTimeKeeper ctk = shipList.FirstOrDefault(x => x.Id == Id);
      if (ctk != null)
      {
        ctk.UpdateData(this);
      }
      else
      {
        shipList.Add(new FactoryCompleteTimeKeeper(this));
      }
    }

    /// <summary>
    /// Same look-up-or-add as the ship version, but against the parts keeper list.
    /// </summary>
    private void UpdatePartsCompleteTimeKeeper()
    {
      System.Collections.Generic.List<FactoryCompleteTimeKeeper> shipList = SingletonClass<GameModel>.Instance.CompleteTimeKeeper.FactoryPartsList;
      FactoryCompleteTimeKeeper ctk = shipList.FirstOrDefault(x => x.Id == Id);
      if (ctk != null)
      {
        ctk.UpdateData(this);
      }
      else
      {
        shipList.Add(new FactoryCompleteTimeKeeper(this));
      }
    }
    #endregion //非公開メソッド
  }
}
