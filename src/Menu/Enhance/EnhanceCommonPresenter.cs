/*
 * Sets the enhancement screen's title from the shared EnhanceModel's current EnhanceType, shows or
 * hides its header, and opens the ingot purchase and missing-material popups. Every visual part it
 * touches comes from the serialized EnhanceCommonView.
 */
using UnityEngine;
using VELBEVEX.Text;
using System;
using System.Collections.Generic;

namespace Marine.Menu.Enhance
{
  using Marine.Menu.Popup;

  public class EnhanceCommonPresenter : MonoBehaviour
  {
    [SerializeField]
    private EnhanceCommonView view;
    [SerializeField]
    private ConfirmIngotPurchasePopupPresenter confirmIngotPurchasePopup;
    [SerializeField]
    private LackMaterialPopup lackMaterialPopup;

    public CommonButton OkButton { get { return view.OkButton; } }

    public void OnAwake(bool needToTopButton = true)
    {
    }

    public void OnInitialize()
    {
      SetTitle();
    }

    public void SetTitle()
    {
      // Only the four ship types set text; any other EnhanceType leaves the title as it was.
      switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
      {
        case EnhanceType.ShipLevelUp:
          view.Title.text = TextManager.Get(VELBEVEX.Text.Enhance.LevelUpTitle);
          break;
        case EnhanceType.ShipOverLimit:
          view.Title.text = TextManager.Get(VELBEVEX.Text.Enhance.OverLimitTitle);
          break;
        case EnhanceType.ShipEvolution:
          view.Title.text = TextManager.Get(VELBEVEX.Text.Enhance.EvolutionTitle);
          break;
        case EnhanceType.ShipSkill:
          view.Title.text = TextManager.Get(VELBEVEX.Text.Enhance.SkillTitle);
          break;
      }
    }

    public void DispHeader(bool isDisp)
    {
      view.Header.SetActive(isDisp);
    }

    public void SetErrorTitle()
    {
      SetTitle();
    }

    public void ShowIngotPurchasePopup(int requiredQuantity, Action onEndPurchase)
    {
      ConfirmIngotPurchasePopupPresenter.Create(confirmIngotPurchasePopup, requiredQuantity, onEndPurchase, false);
    }

    public void ShowLackMaterialPopup(List<ItemModel> models, Action onPurchase)
    {
      // A fresh copy of the serialized popup is made on each call, and the window's close callback
      // destroys that copy.
      var popup = Instantiate<LackMaterialPopup>(this.lackMaterialPopup);

      // The close callback runs onPurchase after the destroy, so onPurchase fires whenever this
      // window closes, including through the close action handed to Setup below.
      var window = PopupWindowManager.Open(popup, () =>
      {
        Destroy(popup.gameObject);
        onPurchase();
      });

      popup.Setup(models, () => window.Close());
    }
  }
}
