/*
 * Base for every facility info popup. Open registers this presenter with the popup window manager,
 * wires the close, expansion, move-contents and shortcut buttons to the given model, initializes
 * the expansion presenter, and then calls the virtual SetupView. Subclasses extend SetupView to
 * fill their own view type and override OnClickMoveContentsButton. The expansion button routes to
 * a max-level message or to the expansion scene after storing the selected facility.
 */
using VELBEVEX.Text;
using Marine.Menu.Home.Port.Expansion;
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Home.Port
{
    public abstract class FacilityInfomationPopupPresenterBase : PopupPresenterBase
    {
        /// <summary>
        /// Subclasses cast this to their own view type and skip their extra setup if the cast
        /// fails.
        /// </summary>
        [SerializeField] protected FacilityInfomationPopupViewBase viewBase;
        /// <summary>
        /// Facility types this prefab serves; the popup factory picks a prefab by searching these
        /// lists.
        /// </summary>
        [SerializeField] protected List<FacilityModel.FacilityType> typeList;
        [SerializeField] protected ExpansionPopupPresenter expansionPopupPresenter;
        private FacilityModel facilityModel;

        public List<FacilityModel.FacilityType> TypeList { get { return typeList; } }
        
        public void Open(FacilityModel model)
        {
            // The close callback destroys this presenter's GameObject, so each popup instance is
            // used once.
            var window = PopupWindowManager.Open(this, ()=> Destroy(gameObject));

            // Take(1) lets the close button close the window only once even if tapped repeatedly.
            viewBase.CloseButton.OnClickAsObservable()
                .Take(1)
                .Subscribe(_ =>
                {
                    window.Close();
                });
            
            if (viewBase.ExpansionButton)
            {
                // The expansion, move-contents and shortcut buttons are optional per prefab, so
                // each is subscribed only when assigned.
                viewBase.ExpansionButton.OnClickAsObservableWithFrame(30)
                    .Subscribe(_ =>
                    {
                        OnClickExpansionButton(model);
                    });
            }
            
            if (viewBase.MoveContentsButton)
            {
                viewBase.MoveContentsButton.OnClickAsObservableWithFrame(30)
                    .Subscribe(_ =>
                    {
                        OnClickMoveContentsButton(model);
                    });
            }

            if (viewBase.ShortcutButton)
            {
                viewBase.ShortcutButton.OnClickAsObservableWithFrame(30)
                    .Subscribe(_ =>
                    {
                        // The shortcut popup receives a callback that closes this info popup.
                        expansionPopupPresenter.OpenShortcutPopup(() => {window.Close();});
                    });
                
                // 建築中以外のときボタン自体がかくれてしまう
                viewBase.ShortcutButton.gameObject.SetActive(model.State == FacilityModel.FacilityState.Expanding);
            }
            
            // The expansion presenter is initialized before SetupView so it has the model before
            // the view is filled.
            expansionPopupPresenter.Initialize(model);
            SetupView(model);
        }

        public virtual void SetupView(FacilityModel model)
        {
            var view = viewBase;
            // Title and level come straight from the model; subclasses call this base first and
            // then add their own fields.
            view.TitleText.text = model.Name;
            view.FacilityLvText.text = $"{model.Level}";

            // 施設共通：こだわり機能
            if (model.IsMaxLv() && view.ExpansionButton)
            {
                // ExpansionButton is optional here, as in Open, which checks it first.
                var button = view.ExpansionButton.GetComponent<CommonButton>();
                if (button != null)
                {
                    button.Enable = false;
                }
            }
        }

        public virtual void OnClickExpansionButton(FacilityModel model)
        {
            // At max level the button shows a message instead of changing scene, so the selected
            // facility is not stored.
            if (model.IsMaxLv())
            {
                // 最大Lv時に押されたらメッセージ表示
                PopupWindowManager.Open(TextManager.Get(VELBEVEX.Text.Town.ToExpansionButton), "施設Lvは最大です");
                return;
            }
            
            // Facilityをストア
            if (HomePortModel.Instance.IsActive)
            {
                HomePortModel.Instance.SelectedFacilityModel = model;
            }
            else
            {
                TownModel.Instance.SelectedFacilityModel = model;
            }

            // 遷移
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("TownExpansion");
        }

        /// <summary>
        /// Default no-op; subclasses with a destination override it.
        /// </summary>
        public virtual void OnClickMoveContentsButton(FacilityModel model)
        {
            
        }
    }
}
