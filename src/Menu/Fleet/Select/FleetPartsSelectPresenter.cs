/*
 * Runs the screen that picks a part for one slot of the current ship. It lists the parts whose
 * type the ship type can equip, lets the player focus one, and equips it or empties the slot when
 * the OK button is pressed. OnInitialize builds the list through CreateItem, and OnLoadCompleted
 * wires the OK button. Focusing an item writes FleetModelManager.AfterParts, which CheckCondition
 * and the OK handler then read together with CurrentShip, CurrentPartsSlot, BeforeParts and
 * PartsStatus on the same singleton. Check turns a part into state flags, and those flags drive
 * both each item's label and whether OK is enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using FleetText = VELBEVEX.Text.Fleet;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.Fleet.Select
{
    public class FleetPartsSelectPresenter : FleetPartsListPresenterBase
    {
        [SerializeField]
        FleetPartsSelectView view;
        #region Initialize
        /// <summary>
        /// Together with DefaultSortOrder, this opens the list with the most capable parts first.
        /// </summary>
        protected override SortType DefaultSortType
        {
            get { return SortType.Capability; }
        }
        protected override SortingOrderType DefaultSortOrder
        {
            get { return SortingOrderType.Descending; }
        }
        /// <summary>
        /// Also handed to GameModel.LoadData as its callback from the second PartsUpdate callback,
        /// so the screen can be rebuilt once LoadData calls it.
        /// </summary>
        public void OnInitialize()
        {
            view.FleetRight.OnInitialize();
            // The button starts enabled here, but CreateItem disables it again when the list is
            // empty or when the first part is blocked by an expedition.
            view.OkButton.Enable = true;
            //「装備」「外す」のボタンの切り替え
            view.OkButton.SetTitle(FleetModelManager.Instance.PartsStatus);

            CreateItem(FilterData);
        }

        public void OnLoadCompleted()
        {
            // Clicks arrive through a time-based stream built with 0.5f. Each click first passes
            // CheckCondition, which runs the callback only when a part is selected, not blocked
            // and, where needed, confirmed.
            var observable = view.OkButton.Button().OnClickAsObservableWithTime(0.5f);
            observable.Subscribe(_ =>
            {
                CheckCondition(() =>
                {
                    //装備か装備解除(ACTION)
                    if (FleetModelManager.Instance.PartsStatus == FleetModelManager.SelectStatus.Release)
                    {
                        var title = TextManager.Get(FleetText.Warning);
                        var message = TextManager.Get(FleetText.AreYouSureToRemove);
                        PopupWindowManager.OpenSelect(title, message, () =>
                        {
                            // Runs only after the player answers yes to the warning. The update
                            // sends parts id 0 for the current ship and slot, so the slot ends up
                            // with no part.
                            var shipId = FleetModelManager.Instance.CurrentShip.Id;
                            var slot = FleetModelManager.Instance.CurrentPartsSlot;
                            long partsId = 0;

                            FleetModelManager.Instance.PartsUpdate(shipId, slot, partsId,
                                () =>
                                { //装備変更指示オール更新が正しく動いていれば必要ないが更新かかってるか不安
                                    // The first callback clears the removed part's ShipId in
                                    // GameModel's list directly, so that part reads as unassigned,
                                    // and then moves to the FleetShipEdit scene.
                                    SingletonClass<GameModel>.Instance.PartsModelList[FleetModelManager.Instance.BeforeParts.Id].ShipId = 0;

                                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit", null, null, transitionType: TransitionType.Loading);

                                },
                                () =>
                                { SingletonClass<GameModel>.Instance.LoadData(OnInitialize); });
                        }, null, false);
                    }
                    else
                    {
                        // Equip mode sends AfterParts' id with no prompt of its own here. The
                        // prompt for taking a part from another ship is raised earlier, by
                        // CheckCondition.
                        var shipId = FleetModelManager.Instance.CurrentShip.Id;
                        var slot = FleetModelManager.Instance.CurrentPartsSlot;
                        var partsId = FleetModelManager.Instance.AfterParts.Id;

                        FleetModelManager.Instance.PartsUpdate(shipId, slot, partsId,
                                                               () => { SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit", null, null, transitionType: TransitionType.Loading); },
                                                               () => { SingletonClass<GameModel>.Instance.LoadData(OnInitialize); });

                    }
                });
            });
        }
        /// <summary>
        /// Tracks the icon that holds focus, so a new selection can take focus away from it.
        /// CreateItem sets it to the item at index 0.
        /// </summary>
        PartsIconMiddle selectedIcon;
        //装備リストアイコン生成
        public override void CreateItem(ListFilterData data)
        {
            // Parts come from GameModel already sorted by the filter, with Descending passed as
            // the belong ordering. The Where and Concat steps below keep that order inside each
            // group.
            var partsList = SingletonClass<GameModel>.Instance.GetSortedPartsList(data, SortingBelongType.Descending);
            //船の種類の装備部位から生成
            var partsTypes = SingletonClass<GameModel>.Instance.MasterModel.ShipTypeMasterModelList[FleetModelManager.Instance.CurrentShip.Type].EquipPartsType;
            // Keeps only parts whose Type is in the ship type's EquipPartsType list. For example,
            // types [2, 5] keep a part of type 5 and drop one of type 3.
            partsList = partsList.Where(parts => partsTypes.Any(id => id == parts.Type)).ToArray();

            //仮装備が未装備だった場合
            if (FleetModelManager.Instance.BeforeParts == null)
            {
                // When the slot is empty, parts already on BeforeShip are dropped.
                partsList = partsList.Where(parts => parts.ShipId != FleetModelManager.Instance.BeforeShip.Id).ToArray();
            }
            else
            {
                // When the slot holds a part, the list is regrouped as that part, then other parts
                // on the same ship, then the rest. For example, sorted [A on ship 4, B unassigned,
                // C = BeforeParts on ship 4] becomes [C, A, B].
                var selected = partsList.Where(parts => parts.Id == FleetModelManager.Instance.BeforeParts.Id);
                var sameShip = partsList.Where(parts => parts.Id != FleetModelManager.Instance.BeforeParts.Id && parts.ShipId == FleetModelManager.Instance.BeforeParts.ShipId);
                var free = partsList.Where(parts => parts.Id != FleetModelManager.Instance.BeforeParts.Id && parts.ShipId != FleetModelManager.Instance.BeforeParts.ShipId);

                partsList = selected.Concat(sameShip).Concat(free).ToArray();
            }

            //仮装備と一致しなかった場合
            if (!partsList.Contains(FleetModelManager.Instance.AfterParts))
            {
                // An AfterParts that the filter removed is cleared, so CheckCondition cannot act
                // on a part that is not shown.
                FleetModelManager.Instance.AfterParts = null;
            }

            sortedNum = partsList.Length;

            // For an empty list, the right panel is cleared and OK is disabled. The scroll is
            // still initialised with zero items, and NoValidItem gets the zero count.
            if (sortedNum == 0)
            {
                view.FleetRight.SetData(null);
                view.OkButton.Enable = false;
            }
            scroll.Init(view.Scroll, itemPrefab);
            // Builds one icon per index. The part at index 0 is focused and becomes AfterParts on
            // its own, so a non-empty list opens with a selection.
            scroll.Load(sortedNum, (item, index) =>
            {
                var model = partsList[index];
                item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
                item.SetFilterData(data);

                if (index == 0)
                {
                    item.SetFocus(true);
                    selectedIcon = item;
                    view.FleetRight.SetData(model, FleetModelManager.Instance.BeforeParts);
                    FleetModelManager.Instance.AfterParts = model;
                    view.OkButton.SetTitle(FleetModelManager.Instance.PartsStatus);
                    // OK stays enabled only while GetCriticalState finds no blocking reason, which
                    // means the part's fleet is not on an expedition.
                    view.OkButton.Enable = GetCriticalState(model).Length == 0;
                }

                ShowState(model, item);
                // A click unfocuses the previous icon and repeats the index-0 steps for this item,
                // which keeps a single focused icon and keeps AfterParts matching it.
                item.SetObserver(() =>
                {
                    if (selectedIcon != null)
                    {
                        selectedIcon.SetFocus(false);
                    }
                    item.SetFocus(true);
                    selectedIcon = item;
                    view.FleetRight.SetData(model, FleetModelManager.Instance.BeforeParts);
                    FleetModelManager.Instance.AfterParts = model;
                    view.OkButton.SetTitle(FleetModelManager.Instance.PartsStatus);
                    view.OkButton.Enable = GetCriticalState(model).Length == 0;
                });
            });

            view.NoValidItem.SetEnable(sortedNum);
        }

        /// <summary>
        /// 装備不可理由
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        string[] GetCriticalState(PartsModel model)
        {
            // Returns one localized message per blocking flag. Only IsExpedition is checked, so
            // the array has zero or one entries, and an empty array is what enables OK and lets
            // CheckCondition go on.
            var state = Check(model);
            var list = new List<string>();
            if (state.HasFlag(SelectStateType.IsExpedition))
            {
                list.Add(GetMessage(SelectStateType.IsExpedition, MessageType.Common));
            }
            return list.ToArray();
        }
        /// <summary>
        /// Labels an icon only when MakeMassage returns a message for its flags. The text is blue
        /// and the icon enabled when the part's fleet is not on an expedition; the text is negative
        /// and the icon disabled when it is. With no message, the icon is left as Init set it.
        /// </summary>
        void ShowState(PartsModel model, PartsIconMiddle item)
        {
            var state = Check(model);

            var message = MakeMassage(state, MessageType.Common);
            if (message != null)
            {
                //テキスト変更
                IconMiddleBase.TextEffectType type = IconMiddleBase.TextEffectType.Positive;
                var enable = !state.HasFlag(SelectStateType.IsExpedition);
                if (enable)
                {
                    type = IconMiddleBase.TextEffectType.Blue;
                }
                else
                {
                    type = IconMiddleBase.TextEffectType.Negative;
                }
                item.ResetMessageNo();
                item.SetTextEffect(true, message, type);
                //無効
                item.SetEnable(enable);
            }
        }
        /// <summary>
        /// Builds the flag set for one part. IsSelecting marks the part now in the slot, InSameShip
        /// marks another part already on the current ship, and IsExpedition marks a part whose
        /// ship's fleet is on an expedition. For example, a part on ship 7 while ship 7 is current,
        /// and which is not BeforeParts, gets InSameShip, plus IsExpedition if ship 7's fleet is
        /// out.
        /// </summary>
        public SelectStateType Check(PartsModel model)
        {
            var state = SelectStateType.None;

            //現在選択している装備の選択状態
            if (FleetModelManager.Instance.BeforeParts != null && model.Id == FleetModelManager.Instance.BeforeParts.Id)
            {
                state |= SelectStateType.IsSelecting;
                // The part already in the slot is not also flagged InSameShip, but still gets the
                // expedition check.
            }

            //装備の装備状態
            if (model.ShipId != 0)
            {
                // ShipId 0 means unassigned, so such a part skips the ship and fleet lookups and
                // can get no flag but IsSelecting.
                if (model.ShipId == FleetModelManager.Instance.CurrentShip.Id && !state.HasFlag(SelectStateType.IsSelecting))
                {
                    state |= SelectStateType.InSameShip;
                }

                //装備の配属先の艦船の艦隊が遠征可能かどうか
                var ship = SingletonClass<GameModel>.Instance.ShipModelList[model.ShipId];
                //遠征不可
                var fleet = SingletonClass<GameModel>.Instance.GetFleetModelFromID(ship.FleetId);

                // A fleet that is not found, or one with id 0, counts as no fleet, so the part
                // gets no expedition flag.
                if (fleet != null && fleet.Id != 0)
                {
                    if (fleet.Expedition.IsExpedition)
                    {
                        state |= SelectStateType.IsExpedition;
                    }
                }
            }

            return state;
        }

        /// <summary>
        /// Acts as the gate before any update. No selection gives an error popup. Blocking reasons
        /// give an error popup made of a heading line plus one line per reason, joined by newlines.
        /// Equipping a part that belongs to another ship opens a confirmation that receives onOk.
        /// Only when none of these apply is onOk run at once.
        /// </summary>
        public void CheckCondition(Action onOk)
        {
            //装備未娯交のチェック
            if (FleetModelManager.Instance.AfterParts == null)
            {
                PopupWindowManager.Error(TextManager.Get(FleetText.NoOneSelected));
                return;
            }

            var model = FleetModelManager.Instance.AfterParts;
            var state = GetCriticalState(model);
            if (state.Length > 0)
            {
                var list = new List<string>();
                list.Add(string.Format(TextManager.Get(FleetText.ReasonForNotDo), TextManager.Get(FleetText.Deployment)));
                for (var i = 0; i < state.Length; i++)
                {
                    list.Add(string.Format(TextManager.Get(FleetText.Contains), state[i]));
                }
                PopupWindowManager.Error(string.Join("\n", list.ToArray()));
                return;
            }

            //装備中選択状態のチェック
            if (FleetModelManager.Instance.PartsStatus != FleetModelManager.SelectStatus.Release
                && FleetModelManager.Instance.AfterParts.IsBelong
                && FleetModelManager.Instance.AfterParts.ShipId != FleetModelManager.Instance.CurrentShip.Id)
            {
                var message = string.Format(TextManager.Get(FleetText.AreYouSureToChange), FleetModelManager.Instance.AfterParts.GetAssignShipName());
                PopupWindowManager.OpenSelect(TextManager.Get(FleetText.Warning), message, onOk, null, false);
                return;
            }

            onOk.Invoke();
        }

        #endregion

        #region Animation

        /// <summary>
        /// These forward to the right panel, whose graphs exist only after its OnInitialize has
        /// run.
        /// </summary>
        public void OnForeground()
        {
            view.FleetRight.OnForeground();
        }

        public void StartAnimation()
        {
            view.FleetRight.StartAnimation();
        }

        public void EndAnimation()
        {
            view.FleetRight.EndAnimation();
        }
        #endregion
    }
}
