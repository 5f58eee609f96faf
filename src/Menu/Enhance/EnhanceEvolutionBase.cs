/*
 * Drives the ship evolution screen. OnAwake stores the model, wires the OK button and builds the
 * material slots; OnInitialize, which needs Model set first, fills the view and enables OK only
 * when no warning applies. Clicking OK opens the confirmation popup, or a warning popup listing
 * what is needed when a level or material shortage is flagged. Confirming sends the evolution
 * request: success changes scene, and failures reload the info or go back. Subclasses supply the
 * labels, status and per-icon handling.
 */
using UnityEngine;
using UniRx;
using VELBEVEX.Network;
using System;
using System.Linq;

/// <summary>
/// 強化側LayerManager用
/// </summary>
namespace Marine.Menu.Enhance
{
  using Popup;

  public abstract class EnhanceEvolutionBase : EnhancePresenterBase
  {
    [SerializeField]
    private EnhanceEvolutionView view;
    [SerializeField]
    private MaterialIconPresenter materialPrefab;
    [SerializeField]
    private EvolutionConfirmPresenter confirmPrefab;

    public EnhanceEvolutionModelBase Model { get; private set; }

    protected EnhanceEvolutionView View { get { return view; } }
    protected override EnhanceViewBase BaseView { get { return view; } }


    public void OnAwake(EnhanceEvolutionModelBase model)
    {
      Model = model;
      view.Common.OnAwake(true);
      TargetStatus.OnAwake();

      OkButton.Button().OnClickAsObservableWithTime(0.5f).Subscribe(x => {
                                                                    if(CheckWarning() == WarningType.None)
                                                                    {
                                                                        ShowConfirmPopup();
                                                                    }
                                                                    else
                                                                    {
                                                                        // ToList copies the required materials, so inserting
                                                                        // the money entry at the head leaves
                                                                        // NeedMaterialList untouched; for example, two
                                                                        // materials become a list of three with currency
                                                                        // first.
                                                                        var m = model.NeedMaterialList.ToList();
                                                                        m.Insert(0, ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, model.NeedCurrency));
                                                                        // Once the warning popup is done, the screen is
                                                                        // rebuilt through OnInitialize.
                                                                        ShowWarningPopup(m, () => { OnInitialize(); } );
                                                                    }
                                                                }
      );

      view.CreateMaterialList(materialPrefab);

      SetTextLabels();
    }

    public void OnInitialize()
    {
      view.Common.OnInitialize();
      SetTargetIconStatus();
      view.SetData(Model, OnCreateIcon);

      // The click handler above runs CheckWarning again, so the state set here only reflects the
      // moment of initialization.
      SetOKButtonState(CheckWarning() == WarningType.None);
    }

    public abstract void SetTextLabels();
    public abstract void SetEvolutionStatus();
    public abstract void OnCreateIcon(Transform layer, int rarity);

    protected override WarningType CheckWarning()
    {
      // Reads the selected ship and its evolution state from the shared EnhanceModel rather than
      // from Model, and expects that ship to have an entry in EvolutionState. Any state other than
      // the two shortages, Enable included, yields None.
      var model = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
      var state = SingletonClass<EnhanceModel>.Instance.ShipEvolutionModel.EvolutionState[model.Id];
      if (state == EnhanceEvolutionModelBase.State.ShortLevel)
      {
        return WarningType.ShortLevel;
      }
      else if (state == EnhanceEvolutionModelBase.State.ShortMaterial)
      {
        return WarningType.ShortMaterial;
      }
      return WarningType.None;
    }

    public void ShowConfirmPopup()
    {
      var popup = Instantiate(confirmPrefab);

      var window = PopupWindowManager.Open(popup, () => Destroy(popup.gameObject));

      popup.Init(Model, view.Materials,
        onOK: () =>
        {
        // 開始通信
        Model.LoadEvolution(() =>
        {
          // 遷移
          SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("AnimeAwakening", null, null, false, TransitionType.Fade);
        },
          (result) =>
          {
            // The default branch and the listed codes do the same thing: reload the info and
            // refresh through OnInitialize, or go back a menu if reloading fails. Only ShipNotHave
            // goes back at once.
            switch (result)
            {
              default:
                Model.LoadInfo(() => { OnInitialize(); }, () => SingletonMonoBehaviour<MenuManager>.Instance.BackMenu());
                break;
              // この艦は操艦していません
              case NetworkResultCode.ShipNotHave:
                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                break;
              case NetworkResultCode.ShipInvalidLevel:
              case NetworkResultCode.ShipInvalidEvolution:
              case NetworkResultCode.ShipInvalidPartsType:
              case NetworkResultCode.ShipMaterialShort:
              case NetworkResultCode.ShipCurrencyShort:
              case NetworkResultCode.ShipEvolutionLevelShort:
                Model.LoadInfo(() => { OnInitialize(); }, () => SingletonMonoBehaviour<MenuManager>.Instance.BackMenu());
                break;
            }
          });
          // The window closes right after the request starts, without waiting for its result.
          window.Close();
        },
        onCancel: () => {
          window.Close();
        }
      );
    }
  }
}
