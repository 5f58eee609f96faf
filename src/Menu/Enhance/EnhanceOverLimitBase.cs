/*
 * Drives the over-limit enhance screen: it wires the buttons, shows the selected materials and
 * their cost, and sends the request. OnAwake stores the model and builds the material slots.
 * OnInitialize recomputes the model from the shared EnhanceModel selection and redraws the view;
 * it runs again after a failed request reloads the info. The OK button opens the confirm popup, or
 * a warning popup when CheckWarning finds a problem. Subclasses supply the slot prefab, the result
 * animation scene name and the high-rarity test.
 */
using Marine.Menu.Enhance.Popup;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Marine.Menu.Enhance
{
    public abstract class EnhanceOverLimitBase : EnhancePresenterBase
    {
        protected abstract EnhanceOverLimitMaterial MaterialPrefab { get; }

        protected abstract string EnhanceAnimeName { get; }

        protected abstract bool CheckHighRarityMaterial(int high, long[] materialList);

        /// <summary>
        /// Rarity threshold passed to CheckHighRarityMaterial; the result goes to the confirm
        /// popup.
        /// </summary>
        private const int HighRarity = 3;

        [UnityEngine.SerializeField]
        private EnhanceOverLimitView view;

        [UnityEngine.SerializeField]
        private OverLimitConfirmPresenter confirmPrefab;

        private EnhanceOverLimitModelBase model;

        protected override EnhanceViewBase BaseView { get { return view; } }

        public void OnAwake(EnhanceOverLimitModelBase model)
        {
            this.model = model;

            view.Common.OnAwake(true);
            TargetStatus.OnAwake();

            SelectButton.OnClickAsObservableWithTime().Subscribe(x =>
            {
                JumpToMaterialSelect();
            });
            // The money item given to the warning popup is the full cost NextCurrency, not the
            // shortfall. After a purchase, the cost and the OK button state are redrawn.
            OkButton.Button().OnClickAsObservableWithTime().Subscribe(x =>
            {
                if (CheckWarning() == WarningType.None)
                {
                    ShowConfirmPopUp();
                }
                else
                {
                    List<ItemModel> itemList = new List<ItemModel>();
                    itemList.Add(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, model.NextCurrency));
                    ShowWarningPopup(itemList, () =>
                    {
                        UpdateMaterialDisp();
                    });
                }
            });

            view.CreateMaterialList(MaterialPrefab, JumpToMaterialSelect);
        }

        public void OnInitialize()
        {
            // Must come before view.SetData, because the view reads the Next values that this call
            // computes.
            model.CalcOverlimitParam(SingletonClass<EnhanceModel>.Instance.MaterialList);
            view.SetData(SingletonClass<EnhanceModel>.Instance.MaterialList, model);

            SetTargetIconStatus();

            UpdateMaterialDisp();
        }

        public void JumpToMaterialSelect()
        {
            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("EnhanceSelectMaterialShip", null, null, false, TransitionType.Loading);
        }

        public void UpdateMaterialDisp()
        {
            view.UpdateCurrency(model);

            SetOKButtonState(CheckWarning() == EnhancePresenterBase.WarningType.None);
        }

        public void ShowConfirmPopUp()
        {
            var popup = UnityEngine.Object.Instantiate(confirmPrefab);
            PopupWindow window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
            });

            // 通信通る前にリストをクリアしてしまうので、一度変数に入れておく
            var materials = SingletonClass<EnhanceModel>.Instance.MaterialList.ToArray();
            bool isHighRare = CheckHighRarityMaterial(HighRarity, materials);

            // On confirm, the snapshot is sent. Success moves to the animation scene. Each error
            // path picks a recovery and then closes the window.
            popup.Init(model, view.MaterialList, isHighRare, () =>
            {
                model.LoadPlay(materials,
                    () =>
                    {
                        SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene(EnhanceAnimeName, null, null, false, TransitionType.Fade);
                    },
                    (VELBEVEX.Network.NetworkResultCode result) =>
                    {
                        switch (result)
                        {
                            case VELBEVEX.Network.NetworkResultCode.ShipOverlimitInvalidLock:
                                // リストに戻ろうとしますけど、ベースになるアイテムがロックされてますエラー
                                SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                break;
                            case VELBEVEX.Network.NetworkResultCode.ShipOverlimitLevel:
                            case VELBEVEX.Network.NetworkResultCode.ShipOverlimitInvalidMaterial:
                            case VELBEVEX.Network.NetworkResultCode.ShipNotHave:
                            case VELBEVEX.Network.NetworkResultCode.ShipMaterialShort:
                            case VELBEVEX.Network.NetworkResultCode.ShipCurrencyShort:
                            default:
                                // リストに戻ったほうがいいよ系のエラー
                                model.LoadInfo(() =>
                                {
                                    // The selection is cleared before OnInitialize so that
                                    // CalcOverlimitParam does not look up ids that the reloaded
                                    // MaterialList may no longer hold.
                                    SingletonClass<EnhanceModel>.Instance.MaterialList.Clear();
                                    OnInitialize();
                                }, () =>
                                {
                                    SingletonMonoBehaviour<MenuManager>.Instance.BackMenu();
                                });
                                break;
                        }
                        window.Close();
                    });
            }, () =>
            {
                window.Close();
            });
        }

        private void ShowResultPopup()
        {
            SingletonClass<EnhanceModel>.Instance.MaterialList.Clear();
            UpdateMaterialDisp();
        }

        protected override WarningType CheckWarning()
        {
            // The order matters: an empty selection is reported before a money shortfall. Example:
            // 3 materials at NeedCurrency 1 give NextCurrency 3, so holding 2 yields
            // ShortMaterial, and ShowWarningPopup routes that to the lack-material popup.
            if (SingletonClass<EnhanceModel>.Instance.MaterialList.Count == 0)
            {
                return WarningType.MaterialNotSelect;
            }
            else if (model.Currency < model.NextCurrency)
            {
                return WarningType.ShortMaterial;
            }

            return WarningType.None;
        }
    }
}
