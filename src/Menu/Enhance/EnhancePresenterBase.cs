/*
 * Common base for the enhance screens; it reaches the shared UI through the subclass's BaseView.
 * Awake records the subclass's enhance type in the shared EnhanceModel. The select screen's scene
 * routing and texts switch on that value. CheckWarning is the hook that subclasses override.
 * ShowWarningPopup calls it again to choose between the lack-material popup and a text warning.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marine.Menu.Enhance
{
    public abstract class EnhancePresenterBase : MonoBehaviour
    {
        public UnityEngine.UI.Button SelectButton { get { return BaseView.SelectButton; } }

        public CommonButton OkButton { get { return BaseView.Common.OkButton; } }

        public EnhanceTargetStatusPresenter TargetStatus { get { return BaseView.TargetStatus; } }

        protected abstract EnhanceViewBase BaseView { get; }

        public abstract EnhanceType MyEnhanceType { get; }

        public void Awake()
        {
            SingletonClass<EnhanceModel>.Instance.EnhanceType = MyEnhanceType;
        }

        public void SetOKButtonState(bool isOK)
        {
            BaseView.Common.OkButton.Enable = isOK;
        }

        protected virtual WarningType CheckWarning()
        {
            return WarningType.None;
        }

        /// <summary>
        /// Compares items by index, so needResources must be at least as long as resources. Returns
        /// false as soon as one quantity falls short.
        /// </summary>
        protected bool HaveNeedResource(ItemModel[] needResources, ItemModel[] resources)
        {
            for (int i = 0; i < resources.Length; i++)
            {
                ItemModel resource = resources[i];
                ItemModel needResource = needResources[i];
                if (resource.Quantity < needResource.Quantity)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Equal quantities count as enough.
        /// </summary>
        protected bool HaveNeedResource(ItemModel needResource, ItemModel resource)
        {
            if (resource.Quantity < needResource.Quantity)
            {
                return false;
            }

            return true;
        }

        protected void ShowWarningPopup(List<ItemModel> itemList, System.Action onPurchase)
        {
            WarningType warningType = CheckWarning();
            string text = string.Empty;
            // ShortMaterial returns early, so no text warning follows it. TargetNotSelect and
            // ShortMaterialCantBuy fall through to the default text.
            switch (warningType)
            {
                case WarningType.ShortMaterial:
                    BaseView.Common.ShowLackMaterialPopup(itemList, onPurchase);
                    return;
                case WarningType.ShortLevel:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningShortLevel);
                    break;
                case WarningType.LevelLimit:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningLevelLimit);
                    break;
                case WarningType.MaterialNotSelect:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningMaterialNoSelect);
                    break;
                case WarningType.Expedition:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningExpedition);
                    break;
                case WarningType.ShortSkillBook:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningShortSkillBook);
                    break;
                default:
                    text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.WarningShortMaterialCannotBuy);
                    break;
            }

            PopupWindowManager.Warning(text, null);
        }

        public void CheckResultWindow(string animeSceneName, System.Action onOpen)
        {
            // Does nothing when no MenuManager exists. Otherwise onOpen runs when there is no
            // previous menu or the previous scene was the given animation scene.
            if (SingletonMonoBehaviour<MenuManager>.Instance == null)
            {
                return;
            }

            if (MenuManager.PreviousMenu == null || MenuManager.PreviousMenu.SceneName == animeSceneName)
            {
                onOpen();
            }
        }

        public void SetTargetIconStatus()
        {
            var model = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;


            TargetStatus.SetData(model);
        }

        public string CreateTargetText()
        {
            var model = SingletonClass<EnhanceModel>.Instance.SelectedShipModel;
            return model.CategoryName + " " + model.Name;
        }

        protected enum WarningType
        {
            None,
            TargetNotSelect,
            ShortMaterial,
            ShortMaterialCantBuy,
            ShortLevel,
            MaterialNotSelect,
            LevelLimit,
            Expedition,
            ShortSkillBook,
        }

        /// <summary>
        /// Checks the selected materials by position and returns true at the first one with rarity
        /// 3 or higher. An empty selection gives false.
        /// </summary>
        public bool IsHighRarityMaterialInclude()
        {
            const int rarity = 3;

            for (int i = 0; i < SingletonClass<EnhanceModel>.Instance.MaterialList.Count; i++)
            {
                if (SingletonClass<EnhanceModel>.Instance.GetMaterialShip(i).Rarity >= rarity)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
