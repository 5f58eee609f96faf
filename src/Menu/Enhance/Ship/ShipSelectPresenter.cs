/*
 * Builds the scrollable ship list used to choose what to enhance, with filtering, order and labels
 * that depend on the shared EnhanceModel's EnhanceType. LoadList first fetches evolution data when
 * needed. CreateItem then filters and orders the ships, fills each scroll item with its model and
 * text, and hooks the click. A click on a ship on expedition shows a warning; otherwise the item
 * is focused and handed to OnClickItemCommon. GetDefaultSortType supplies the initial sort for
 * each type.
 */
using UnityEngine;
using System;
using System.Linq;

//================================================================
/// <summary>
/// 強化データ
/// </summary>
namespace Marine.Menu.Enhance.Ship
{
  public class ShipSelectPresenter : EnhanceSelectPresenterBase
  {
    [SerializeField] private ShipIconMiddle itemPrafab;
    ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();

    /// <summary>
    /// Holds the list from the last CreateItem; the item callbacks index into it, so it must match
    /// the count passed to scroll.Load.
    /// </summary>
    ShipModel[] shipModelList;
    //================================================================

    /// <summary>
    /// 選択リストの初期化
    /// </summary>
    public override void LoadList(Action completedEvent,Action errorEvent)
    {
      // Only evolution needs a server call before the list can show. Overlimit and skill complete
      // at once, and for any other type neither callback is invoked.
      switch(SingletonClass<EnhanceModel>.Instance.EnhanceType)
      {
      case EnhanceType.ShipOverLimit:
        // 限界突破の選択リスト
          completedEvent.Invoke();
        break;

      case EnhanceType.ShipEvolution:
        // 進化の選択リスト通信
        var evolutionModel = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;
        evolutionModel.LoadList(
          () => {
            completedEvent.Invoke();
          },
          () => {
            errorEvent.Invoke();
          });
        break;

      case EnhanceType.ShipSkill:
        // スキルの選択リスト
        completedEvent.Invoke();
        break;
      }
    }
    //================================================================

    /// <summary>
    /// リストの表示
    /// </summary>
    /// <param name="data">検索・ソート情報</param>
    public override void CreateItem(ListFilterData data)
    {
      shipModelList = GetShipModelList(data);

      var itemNum = shipModelList.Length;
      // An empty list shows the no-items text and hides the header frame.
      View.SetNoneText(itemNum == 0);
      View.HeaderLabelFrame.SetActive(!(itemNum == 0));

      scroll.Init(View.Scroll, itemPrafab, true);

      // Each loaded item reads its ShipModel by index from shipModelList, so item index 0 is the
      // first ship after filtering and ordering.
      scroll.Load(itemNum, (item, index) =>
      {
        var model = shipModelList[index];

        item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
        item.SetFilterData(data);
        // アイテムの初期表示情報を設定
        SetTextEffect(item, model);

        // アイテムを選ぶ(強化する対象が確定された)
        item.SetObserver(() =>
        {
          // Expedition is checked before IsSelectOK, so a ship away on expedition shows this
          // warning whatever its other state.
          if (model.IsFleetExpedition())
          {
            PopupWindowManager.Warning(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningExpedition));
          }
          else if (IsSelectOK(model))
          {
            item.SetFocus(true);
            OnClickItemCommon(model.Id);
          }
          else
          {
            ShowButtonNGPopup(model);
          }
        });
      });
    }
    //================================================================

    /// <summary>
    /// 表示のリセット
    /// </summary>
    public override void ResetItemDisp()
    {
      // Unfocuses and re-enables every item so that a new selection starts with no item focused.
      scroll.ForLoop((item, index) => {
        item.SetFocus(false);
        item.SetEnable(true);
      });
    }
    //================================================================

    // 強化の種類によってデフォルトのソート設定を変更する
    public override ListFilterData GetDefaultSortType(EnhanceType type)
    {
      // OverLimit and any unlisted type share the first branch. For example, ShipOverLimit sorts
      // by OverLimit then ID, descending, ShipEvolution sorts by Rarity and ShipSkill sorts by
      // Capability.
      switch (type)
      {
        case EnhanceType.ShipOverLimit:
      default:
        return new ListFilterData(SortType.OverLimit, SortType.ID, SortingOrderType.Descending);
      case EnhanceType.ShipEvolution:
        return new ListFilterData(SortType.Rarity, SortType.ID, SortingOrderType.Descending);
      case EnhanceType.ShipSkill:
        return new ListFilterData(SortType.Capability, SortType.ID, SortingOrderType.Descending);
      }
    }

    //================================================================

    /// <summary>
    /// ボタンの表示
    /// </summary>
    public void SetTextEffect(ShipIconMiddle button, ShipModel model)
    {
      var enhanceType = SingletonClass<EnhanceModel>.Instance.EnhanceType;

      // The disable panel is cleared first, so only the expedition or shortage branches below can
      // turn it on.
      button.SetDisablePanel(false);

      // Expedition wins over any other state and returns before the type-specific checks.
      if (model.IsFleetExpedition())
      {
        // 遠征中
        button.SetTextEffect(true, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.NowExpedition), IconMiddleBase.TextEffectType.Negative);
        button.SetDisablePanel(true);
        return;
      }

      switch (enhanceType)
      {
        case EnhanceType.ShipEvolution:
          {
            var evolutionModel = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel;
            // A ship with no EvolutionState entry is left without text or panel.
            if (evolutionModel.EvolutionState.ContainsKey(model.Id))
            {
              var state = evolutionModel.EvolutionState[model.Id];
              if (state == EnhanceEvolutionModelBase.State.ShortLevel)
              {
                button.SetTextEffect(true, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.ShortLevel), IconMiddleBase.TextEffectType.Negative);
                button.SetDisablePanel(true);
              }
              else if (state == EnhanceEvolutionModelBase.State.ShortMaterial)
              {
                button.SetTextEffect(true, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.ShortMaterial), IconMiddleBase.TextEffectType.Negative);
                button.SetDisablePanel(true);
              }
            }
            break;
          }
      }
    }
    //================================================================

    /// <summary>
    /// ボタンが選択可能か
    /// </summary>
    /// <param name="model">艦データ</param>
    /// <returns>選択できる時はTrue</returns>
    public bool IsSelectOK(ShipModel model)
    {
      var enhanceType = SingletonClass<EnhanceModel>.Instance.EnhanceType;
      switch (enhanceType)
      {
        case EnhanceType.ShipEvolution:
          break;
      }

      return true;
    }
    //================================================================

    /// <summary>
    /// NGの時の理由を表示
    /// </summary>
    public void ShowButtonNGPopup(ShipModel model)
    {
      var enhanceType = SingletonClass<EnhanceModel>.Instance.EnhanceType;
      string text = "未定義";
      switch (enhanceType)
      {
        case EnhanceType.ShipEvolution:
          // Indexes EvolutionState directly, so the ship must have an entry; for any other state
          // or type, the initial text is shown.
          var state = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.EvolutionState[model.Id];
          if (state == EnhanceEvolutionModelBase.State.ShortLevel)
          {
            text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.ShortLevel);
          }
          else if (state == EnhanceEvolutionModelBase.State.ShortMaterial)
          {
            text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.ShortMaterial);
          }

          break;
      }

      PopupWindowManager.Warning(text);
    }

    private ShipModel[] GetShipModelList(ListFilterData data)
    {
      // The sorted list is the base; each case below only filters and regroups it.
      var resultShipList = SingletonClass<GameModel>.Instance.GetSortedShipList(data, SortingBelongType.Ascending);

      switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
      {
        case EnhanceType.ShipOverLimit:
          // Ships already at the overlimit maximum are dropped before grouping.
          resultShipList = resultShipList.Where(x => x.IsOverlimitMax == false).ToArray();
          var enableShipList = resultShipList.Where(x => x.IsFleetExpedition() == false);
          var disableShipList = resultShipList.Where(x => x.IsFleetExpedition() == true);

          // Where keeps the sorted order inside each group, so the split is stable: sorted [A on
          // expedition, B, C on expedition] becomes [B, A, C].
          resultShipList = enableShipList.Concat(disableShipList).ToArray();
          break;
        case EnhanceType.ShipEvolution:
          // Keeps only ships that the evolution model listed, then puts Enable ships ahead of the
          // rest; every kept ship must have an EvolutionState entry.
          resultShipList = resultShipList.Where(x => SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.ShipList.Any(y => x.Id == y.Id)).ToArray();
          var enables = resultShipList.Where(x => SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.EvolutionState[x.Id] == EnhanceEvolutionModelBase.State.Enable);
          var disables = resultShipList.Where(x => SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.EvolutionState[x.Id] != EnhanceEvolutionModelBase.State.Enable);

          resultShipList = enables.Concat(disables).ToArray();
          break;
        case EnhanceType.ShipSkill:
          // Skill uses the same expedition split as overlimit, but without dropping maxed ships.
          enableShipList = resultShipList.Where(x => x.IsFleetExpedition() == false);
          disableShipList = resultShipList.Where(x => x.IsFleetExpedition() == true);

          resultShipList = enableShipList.Concat(disableShipList).ToArray();
          break;
      }

      return resultShipList;
    }
  }
}
