/*
 * Drives the ship-building screen: it lists the ship blueprints the player holds, shows the
 * selected one's ship, material and stats, and starts production through FactoryModelManager.
 * UpdateShipList fills the blueprints map (keyed by ship MasterId) and shipModelList. It must run
 * before GetBlueprintData or IsProductOK, because both read those collections. The inherited
 * selected index points into shipModelList, with -1 meaning there is nothing to select. Tapping a
 * scroll item moves the index and calls UpdateDisp. Both start paths react to failure codes by
 * leaving the menu or by reloading the ship list and redrawing.
 */
using VELBEVEX.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.Menu.Factory
{
  public class FactoryShipPresenter : FactoryBasePresenter
  {
    [SerializeField]
    private ShipIconMiddle buttonPrefab;
    private ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();
    private List<ShipModel> shipModelList = new List<ShipModel>();
    /// <summary>
    /// Maps a ship MasterId to its blueprint. UpdateShipList rebuilds it, and GetBlueprintData and
    /// IsProductOK read from it.
    /// </summary>
    private Dictionary<int, FactoryBlueprintModel> blueprints = new Dictionary<int, FactoryBlueprintModel>();
    /// <summary>
    /// The scroll item that currently has focus, kept so the next tap can clear its focus.
    /// </summary>
    private ShipIconMiddle selectedButton;
    /// <summary>
    /// A separate icon in the selected-target area that shows the chosen blueprint's ship,
    /// independent of the scroll items.
    /// </summary>
    private ShipIconMiddle middleIcon;
    private ShipModel selectedModel;

    #region プロパティ
    protected override string DockSceneName { get { return "FactoryDockShip"; } }
    #endregion //プロパティ

    #region 不透明なメソッド
    protected override void OnAwakeBranch()
    {
      scroll.Init(view.Scroll, buttonPrefab, true);
      // Created once, not on each list load. It is parented with worldPositionStays false, so it
      // takes the parent's layout instead of keeping its world position.
      middleIcon = Instantiate<ShipIconMiddle>(buttonPrefab);
      middleIcon.transform.SetParent(view.SelectedTargetParent, false);
    }

    protected override void CreateScrollItem(ListFilterData data)
    {
      UpdateShipList(data);
      // Selection resets to the first entry, or to -1 for an empty list, so that GetBlueprintData
      // returns null and UpdateDisp shows the empty state.
      selected = shipModelList.Count == 0 ? -1 : 0;
      selectedModel = null;
      selectedButton = null;
      // Drawn before any item is bound, so the panel already matches the reset selection,
      // including the empty case.
      UpdateDisp();
      scroll.Load(shipModelList.Count, (item, index) =>
        {
          ShipModel model = shipModelList[index];
          item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
          item.SetFilterData(data);
          // Whether the ship can be produced sets the item's state through SetEnable, while
          // SetEnableButton(true) is passed for every item either way.
          bool isOk = IsProductOK(model);
          item.SetEnable(isOk);
          item.SetEnableButton(true);
          // The item bound at the selected index takes focus and becomes selectedModel and
          // selectedButton, so the detail panel matches the initial selection.
          if (index == selected)
          {
            item.SetFocus(true);
            selectedModel = model;
            selectedButton = item;
            UpdateDisp();
          }
          // On a tap, the previous item's focus is cleared before this item takes it. Then
          // selected, selectedModel and selectedButton are all updated before the redraw.
          item.SetObserver(() =>
            {
              if (selectedButton != null)
              {
                selectedButton.SetFocus(false);
              }
              item.SetFocus(true);
              selectedModel = model;
              selectedButton = item;
              selected = index;
              UpdateDisp();
            });
        });
    }

    /// <summary>
    /// Redraws the detail panel from GetBlueprintData: the ship icon, the blueprint material and
    /// its buttons, the header with the ship's MaxRarity, three stat slots and the build time. With
    /// no selection, each part falls back to empty values: the icon is hidden, the slots show "0",
    /// "-" and "0", and the time is 0.
    /// </summary>
    public void UpdateDisp()
    {
      FactoryBlueprintModel blueprintModel = GetBlueprintData();
      ShipModel shipModel = blueprintModel == null ? null : blueprintModel.Ship;
      middleIcon.gameObject.SetActive(shipModel != null);
      if (shipModel != null)
      {
        middleIcon.Init(shipModel, IconMiddleBase.DetailButtonMode.LongPress);
      }
      ItemModel blueprintItem = blueprintModel == null ? null : blueprintModel.Blueprint;
      if (blueprintItem != null)
      {
        view.Material.Setup(blueprintItem);
        ItemModel materialItem = SingletonClass<ItemManager>.Instance.GetItemModelOrCreate(blueprintItem.Type, blueprintItem.Id);
        // The held quantity of the blueprint item is passed in so SetButtonEnable can compare it
        // with what the blueprint needs.
        SetButtonEnable(blueprintModel, blueprintItem, materialItem.Quantity);
      }
      else
      {
        view.Material.SetEmpty(true);
        SetButtonEnable(null, null, 0);
      }
      if (shipModel != null)
      {
        view.Status.SetHaderText(string.Format(TextManager.Get(VELBEVEX.Text.Factory.StatusHeaderShip), shipModel.MaxRarity));
      }
      else
      {
        view.Status.SetHaderText(TextManager.Get(VELBEVEX.Text.Factory.StatusHeaderShipEmpty));
      }
      if (blueprintModel != null)
      {
        // Stats come from the master's max-rarity parameters. Slot 0 shows the max capability, and
        // slot 1 shows the flagship skill name, or "-" when that skill is empty.
        MaxRarityParam param = blueprintModel.ShipMaster.MaxRarityParam;
        view.Status.SetText(0, param.MaxCapability.ToString());
        view.Status.SetText(1, !shipModel.FlagshipSkill.IsEmpty ? shipModel.FlagshipSkill.Name : "-");
        // Counts non-empty skills in the max-rarity parameters and shows that count in slot 2.
        int i = param.SkillList.Count(x => !x.IsEmpty);
        view.Status.SetText(2, i.ToString());
        view.SetFactoryTime(blueprintModel.CompleteSeconds);
      }
      else
      {
        view.Status.SetText(0, "0");
        view.Status.SetText(1, "-");
        view.Status.SetText(2, "0");
        view.SetFactoryTime(0);
      }
      view.SetEmptyText(shipModelList.Count == 0);
    }

    /// <summary>
    /// These slot indices match the ones UpdateDisp fills: 0 for capability, 1 for flagship skill,
    /// 2 for the ship skill count.
    /// </summary>
    protected override void InitLabel()
    {
      view.FactoryInfo.SetLabel(TextManager.Get(VELBEVEX.Text.Factory.FactoryShipTime));
      view.Status.SetLabel(0, TextManager.Get(VELBEVEX.Text.Factory.StatusCapability));
      view.Status.SetLabel(1, TextManager.Get(VELBEVEX.Text.Factory.FlagShipSkill));
      view.Status.SetLabel(2, TextManager.Get(VELBEVEX.Text.Factory.ShipSkill));
      view.SetHeaderText(TextManager.Get(VELBEVEX.Text.Factory.FactoryShipHeader));
      view.FactoryButtons.SetOkButtonText(TextManager.Get(VELBEVEX.Text.Factory.FactoryShip));
      view.FactoryButtons.SetReadyButonText(TextManager.Get(VELBEVEX.Text.Factory.ReadyShip));
      view.SetDockLabel(SingletonClass<FactoryModelManager>.Instance.SelectedDock.DockName);
    }

    protected override void ShowConfirmPopupSub(FactoryConfirmPopupPresenter popup, Action onOk, Action onClose)
    {
      FactoryBlueprintModel data = GetBlueprintData();
      popup.InitShip(data, onOk, onClose);
    }

    protected override void ShowReadyPopupSub(FactoryReadyPopupPresenter popup, Action<Shortcut, int> onOk, Action onClose)
    {
      FactoryBlueprintModel blueprintModel = GetBlueprintData();
      ItemModel item = blueprintModel.GetShortcutItem();
      // The shortcut item comes from the blueprint's own GetShortcutItem, and selectedModel is
      // passed as the ship being built.
      popup.Init(blueprintModel.Blueprint, item, selectedModel, 0L, onOk, onClose);
    }

    /// <summary>
    /// Starts a build of the selected blueprint with no shortcut. An invalid-state result leaves
    /// the menu. A material shortage reloads the ship list, and the reload's second callback leaves
    /// the menu. Other result codes get no handling here.
    /// </summary>
    protected override void DoFactory(ConnectCompletedDelegate completedEvent)
    {
      SingletonClass<FactoryModelManager>.Instance
        .LoadFactoryShipStart(Shortcut.None, GetBlueprintData().Blueprint.Id, completedEvent,
                                   result =>
                                   {
                                     switch (result)
                                     {
                                       case VELBEVEX.Network.NetworkResultCode.FactoryInvalidState:
                                         SingletonMonoBehaviour<MenuManager>.Instance
                                                                            .BackMenu();
                                         break;
                                       case VELBEVEX.Network.NetworkResultCode.FactoryShortMaterial:
                                         // After the reload only UpdateDisp runs, so the detail
                                         // panel is redrawn but the scroll list keeps its current
                                         // items.
                                         SingletonClass<FactoryModelManager>.Instance
                                                                            .LoadFactoryShipList(() =>
                                                                                                 {
                                                                                                   UpdateDisp();
                                                                                                 }, () =>
                                                                                                    {
                                                                                                      SingletonMonoBehaviour<MenuManager>.Instance
                                                                                                                                         .BackMenu();
                                                                                                    });
                                         break;
                                     }
                                   });
    }

    /// <summary>
    /// Works like DoFactory but uses the chosen shortcut and blueprint id. Besides a material
    /// shortage, the short-ticket, short-ingot and existing-ticket codes also trigger a reload.
    /// </summary>
    protected override void DoFactoryReady(Shortcut shortcut, int blueprintId, ConnectCompletedDelegate completedEvent)
    {
      SingletonClass<FactoryModelManager>.Instance
        .LoadFactoryShipStart(shortcut, blueprintId, completedEvent,
                              result =>
                              {
                                switch (result)
                                {
                                  case VELBEVEX.Network.NetworkResultCode.FactoryInvalidState:
                                    SingletonMonoBehaviour<MenuManager>.Instance
                                                                       .BackMenu();
                                    break;
                                  case VELBEVEX.Network.NetworkResultCode.FactoryShortMaterial:
                                  case VELBEVEX.Network.NetworkResultCode.FactoryShortTicket:
                                  case VELBEVEX.Network.NetworkResultCode.FactoryShortIngot:
                                  case VELBEVEX.Network.NetworkResultCode.FactoryExistTicket:
                                    SingletonClass<FactoryModelManager>.Instance
                                                                       .LoadFactoryShipList(() =>
                                                                                            {
                                                                                              UpdateDisp();
                                                                                            }, () =>
                                                                                               {
                                                                                                 SingletonMonoBehaviour<MenuManager>.Instance
                                                                                                                                    .BackMenu();
                                                                                               });
                                    break;
                                }
                              });
    }
    #endregion //不透明なメソッド

    #region UpdateShipList
    /// <summary>
    /// First keeps the master blueprints the player holds. Each one is then mapped to its ship and
    /// registered in blueprints under the ship's MasterId, and the ships are sorted and filtered
    /// with SortFilterShip. The two final loops put producible ships first and keep the sorted
    /// order within each group. For example, a sorted list [A ok, B not, C ok] becomes [A, C, B].
    /// </summary>
    private void UpdateShipList(ListFilterData data)
    {
      FactoryBlueprintModel[] array = SingletonClass<FactoryModelManager>.Instance.Master.ShipBlueprintList
                                                                         .Where(x => IsHaveBlueprint(x.Blueprint))
                                                                         .ToArray();
      int length = array.Length;
      ShipModel[] shipModels = new ShipModel[length];
      for (int i = 0; i < shipModels.Length; i++)
      {
        shipModels[i] = array[i].Ship;
      }
      blueprints.Clear();
      for (int i = 0; i < array.Length; i++)
      {
        // Dictionary.Add throws if two held blueprints give the same ship MasterId, so each ship
        // can have at most one held blueprint.
        blueprints.Add(shipModels[i].MasterId, array[i]);
      }
      SortFilterShip sff = new SortFilterShip();
      shipModels = sff.Do(shipModels, data, SortingBelongType.None, null);

      shipModelList.Clear();
      foreach (ShipModel ship in shipModels)
      {
        if (IsProductOK(ship))
        {
          shipModelList.Add(ship);
        }
      }
      foreach (ShipModel ship in shipModels)
      {
        if (!IsProductOK(ship))
        {
          shipModelList.Add(ship);
        }
      }
    }

    /// <summary>
    /// Resolves the selection in two lookups: the index into shipModelList gives a MasterId, and
    /// the MasterId into blueprints gives the blueprint. A selection of -1 returns null.
    /// </summary>
    private FactoryBlueprintModel GetBlueprintData()
    {
      if (selected != -1)
      {
        int index = shipModelList[selected].MasterId;
        return blueprints[index];
      }
      return null;
    }

    /// <summary>
    /// True when the player holds at least the blueprint's required quantity; a null item record
    /// counts as none held. Example: 3 required and 2 held gives false. The ship's MasterId must
    /// already be in blueprints, or the dictionary lookup throws.
    /// </summary>
    private bool IsProductOK(ShipModel ship)
    {
      FactoryBlueprintModel f = blueprints[ship.MasterId];
      ItemModel blueprint = f.Blueprint;
      ItemModel materialItem = SingletonClass<ItemManager>.Instance.GetItemModel(blueprint.Type, blueprint.Id);
      if (materialItem == null)
      {
        return false;
      }
      return materialItem.Quantity >= f.Blueprint.Quantity;
    }
    #endregion //UpdateShipList
  }
}
