/*
 * Drives the screen where the player picks a ship for one slot of the current fleet, or releases
 * that slot. CreateItem builds the scrolling list from the sorted ship list, focuses the first
 * entry, and writes each tapped ship into FleetModelManager.AfterShip while the right panel
 * compares it with BeforeShip. Check turns a candidate into SelectStateType flags. ShowState uses
 * those flags to style and disable icons, and GetCriticalState uses them to block the OK button.
 * On OK, CheckCondition validates AfterShip and may ask for confirmation; FleetUpdate then sends
 * the change and moves to the scene set by SetNextSceneName.
 */
namespace Marine.Menu.Fleet.Select
{
    using VELBEVEX.Text;
    using System.Linq;
    using UniRx;
    using UnityEngine;

    public class FleetShipSelectPresenter : FleetShipListPresenterBase
    {
        /// <summary>
        /// Scene references; FleetRight compares the candidate with the ship now in the slot and
        /// reports IsCostOver, which also gates the OK button.
        /// </summary>
        [SerializeField] private FleetShipSelectView view;

        /// <summary>
        /// Icon that currently has focus, kept so its focus can be cleared when another icon is
        /// tapped; first set by the item loaded at index 0.
        /// </summary>
        private ShipIconMiddle selectedIcon;
        private string nextSceneName = string.Empty;

        /// <summary>
        /// The list opens sorted by capability, highest first.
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
        /// Also rerun after a failed update has reloaded game data, so the list is rebuilt from
        /// fresh models.
        /// </summary>
        public void OnInitialize()
        {
            view.FleetRight.OnInitialize();
            view.OkButton.Enable = true;
            view.OkButton.SetTitle(FleetModelManager.Instance.ShipStatus);
            CreateItem(FilterData);
        }

        public void OnLoadCompleted()
        {
            // Each call adds another subscription to the OK button, so one call per load gives one
            // update per click; CheckCondition runs first and invokes the lambda only when the
            // selection passes or is confirmed.
            view.OkButton.Button()
                .OnClickAsObservableWithTime(0.5f)
                .Subscribe(x => CheckCondition(() =>
                {
                    // Release asks for confirmation before clearing the slot; a selection goes
                    // straight to FleetUpdate.
                    if (FleetModelManager.Instance.ShipStatus == FleetModelManager.SelectStatus.Release)
                    {
                        //解除確認へ
                        string str = TextManager.Get(Fleet.Warning);
                        string dst = TextManager.Get(Fleet.AreYouSureToRemove);
                        PopupWindowManager.OpenSelect(str, dst, () =>
                        {
                            int fleetId = FleetModelManager.Instance.CurrentFleet.Id;
                            int slotNo = FleetModelManager.Instance.CurrentShipSlot;
                            // A release sends ship id 0 for the slot.
                            long shipID = 0;
                            // On success the scene changes to nextSceneName; on failure game data
                            // is reloaded and OnInitialize rebuilds the list from it.
                            FleetModelManager.Instance.FleetUpdate(fleetId, slotNo, shipID,
                                () =>
                                {
                                    MenuManager.Instance.ChangeScene(nextSceneName);
                                }, 
                                () =>
                                {
                                    //再ロード
                                    GameModel.Instance.LoadData(() =>
                                    {
                                        OnInitialize();
                                    });
                                });
                        }, null, false);
                    }
                    else
                    {
                        int fleetId = FleetModelManager.Instance.CurrentFleet.Id;
                        int slotNo = FleetModelManager.Instance.CurrentShipSlot;
                        // AfterShip is non-null here because CheckCondition returns early when it
                        // is null.
                        long shipID = FleetModelManager.Instance.AfterShip.Id;
                        FleetModelManager.Instance.FleetUpdate(fleetId, slotNo, shipID,
                            () =>
                            {
                                MenuManager.Instance.ChangeScene(nextSceneName);
                            },
                            () =>
                            {
                                //再ロード
                                GameModel.Instance.LoadData(() =>
                                {
                                    OnInitialize();
                                });
                            });
                    }
                }));
        }

        public override void CreateItem(ListFilterData data)
        {
            var shipList = GameModel.Instance.GetSortedShipList(data).ToArray();
            // Empty slot: ships whose FleetId equals BeforeFleet's id are hidden, leaving ships of
            // other fleets and unassigned ones.
            if (FleetModelManager.Instance.BeforeShip == null)
            {
                shipList = shipList.Where(ship => ship.FleetId != FleetModelManager.Instance.BeforeFleet.Id).ToArray();
            }
            else
            {
                // Filled slot: the list is regrouped as the slot's current ship, then other ships
                // of its fleet, then the rest, with Where keeping sort order inside each group.
                // Example: sorted A (fleet 2), B (slot ship, fleet 1), C (fleet 1) becomes B, C,
                // A.
                var inThisFleet = shipList.Where(ship => ship.Id == FleetModelManager.Instance.BeforeShip.Id);
                var belongThisFleet = shipList.Where(ship => ship.Id != FleetModelManager.Instance.BeforeShip.Id && ship.FleetId == FleetModelManager.Instance.BeforeShip.FleetId);
                var notBelongFleet = shipList.Where(ship => ship.Id != FleetModelManager.Instance.BeforeShip.Id && ship.FleetId != FleetModelManager.Instance.BeforeShip.FleetId);
                shipList = inThisFleet.Concat(belongThisFleet).Concat(notBelongFleet).ToArray();
            }

            // A previous pick that the filter now hides is dropped, so OK cannot submit a ship
            // that is not listed.
            if (shipList.Contains(FleetModelManager.Instance.AfterShip) == false)
            {
                FleetModelManager.Instance.AfterShip = null;
            }

            sortedNum = shipList.Length;//表示個数確定
            // With nothing to show, the right panel is cleared and OK is disabled, because no item
            // callback will run to set them.
            if (sortedNum == 0)
            {
                view.FleetRight.SetData(null, null);
                view.OkButton.Enable = false;
            }
            scroll.Init(view.Scroll, itemPrefab, true);
            // The callback fills items by index; index 0 is focused automatically and becomes
            // AfterShip, doing the same steps as a tap on it.
            scroll.Load(sortedNum,
                (item, index) =>
                {
                    ShipModel model = shipList[index];
                    item.Init(model);
                    item.SetFilterData(data);
                    if (index == 0)
                    {
                        item.SetFocus(true);
                        selectedIcon = item;
                        view.FleetRight.SetData(model, FleetModelManager.Instance.BeforeShip);
                        FleetModelManager.Instance.AfterShip = model;
                        view.OkButton.SetTitle(FleetModelManager.Instance.ShipStatus);
                        // OK is enabled only when the ship has no blocking state and the right
                        // panel reports no cost overrun.
                        view.OkButton.Enable = (GetCriticalState(model).Length == 0) && (!view.FleetRight.IsCostOver);
                    }
                    ShowState(model,item);
                    item.SetObserver(() =>
                    {
                        // Unfocus the previous icon first so only one icon shows focus.
                        if (selectedIcon != null)
                        {
                            selectedIcon.SetFocus(false);
                        }
                        item.SetFocus(true);
                        selectedIcon = item;
                         view.FleetRight.SetData(model, FleetModelManager.Instance.BeforeShip);
                        FleetModelManager.Instance.AfterShip = model;
                        view.OkButton.SetTitle(FleetModelManager.Instance.ShipStatus);
                        view.OkButton.Enable = (GetCriticalState(model).Length == 0) && (!view.FleetRight.IsCostOver);
                    });
                });

            view.NoValidItem.SetEnable(sortedNum);
        }

        /// <summary>
        /// Returns texts for the states that block the selection, and an empty array means OK may
        /// proceed. SameType returns on its own, hiding any other blocking state, while the other
        /// three accumulate.
        /// </summary>
        private string[] GetCriticalState(ShipModel model)
        {
            SelectStateType ss = this.Check(model);
            var massageList = new System.Collections.Generic.List<string>();

            if (ss.HasFlag(SelectStateType.SameType))
            {
                massageList.Add(GetMessage(SelectStateType.SameType, MessageType.Ship));
                return massageList.ToArray();
            }

            if (ss.HasFlag(SelectStateType.IsFlagShipInMainFleet))
            {
                massageList.Add(GetMessage(SelectStateType.IsFlagShipInMainFleet, MessageType.Common));
            }
            if (ss.HasFlag(SelectStateType.IsExpedition))
            {
                massageList.Add(GetMessage(SelectStateType.IsExpedition, MessageType.Common));
            }
            if (ss.HasFlag(SelectStateType.IsCostOver))
            {
                massageList.Add(GetMessage(SelectStateType.IsCostOver, MessageType.Common));
            }
            return massageList.ToArray();
        }

        /// <summary>
        /// If MakeMassage returns text, the icon shows it as Negative and disabled when any of the
        /// four blocking flags is set, or as Blue and enabled otherwise. With no message, the icon
        /// is left as Init set it.
        /// </summary>
        private void ShowState(ShipModel model,ShipIconMiddle item)
        {
            SelectStateType ss = this.Check(model);

            // For ships already in this fleet, the base-class field slotNoText receives the ship's
            // fleet number before MakeMassage runs.
            if (ss.HasFlag(SelectStateType.InSameFleet))
            {
                this.slotNoText = model.GetBelongFleetNumber();
            }

            var messages = this.MakeMassage(ss, MessageType.Ship);
            if (messages != null)
            {
                IconMiddleBase.TextEffectType type = IconMiddleBase.TextEffectType.Positive;
                bool disableFlag = ss.HasFlag(SelectStateType.SameType) ||
                                    ss.HasFlag(SelectStateType.IsFlagShipInMainFleet) ||
                                    ss.HasFlag(SelectStateType.IsExpedition) ||
                                    ss.HasFlag(SelectStateType.IsCostOver);
                if (disableFlag)
                {
                    type = IconMiddleBase.TextEffectType.Negative;
                }
                else
                {
                    type = IconMiddleBase.TextEffectType.Blue;
                }
                item.ResetMessageNo();
                item.SetTextEffect(true, messages, type);
                item.SetEnable(!disableFlag);
            }
        }

        public SelectStateType Check(ShipModel model)
        {
            FleetModelManager.SelectStatus status = FleetModelManager.Instance.ShipStatus;
            SelectStateType type = SelectStateType.None;
            
            // メインフリートの艦が空欄ではない ＆ メインフリートの編成フラグシップ1隻
            bool flagShipInMainFleet = FleetModelManager.Instance.BeforeShip != null &&
                                       model.Id == FleetModelManager.Instance.BeforeShip.Id;
            // flagShipInMainFleet is true when the candidate is the ship now in the slot.
            // isFlagShipInMainFleet is true when the candidate is the flagship of fleet 1 and
            // fleet 1 holds exactly one ship, so moving it would leave fleet 1 empty.
            bool isFlagShipInMainFleet = model.IsFlagShip() &&
                                         model.FleetId == 1 &&
                                         GameModel.Instance.GetFleetModelFromID(1).ShipIds.Count() == 1;
            // While editing fleet 1, that ship is blocked only when releasing it from its own
            // slot; while editing any other fleet, taking it is blocked at all times.
            if (FleetModelManager.Instance.CurrentFleet.Id == 1)
            {
                // 「外す」
                if (isFlagShipInMainFleet && status == FleetModelManager.SelectStatus.Release &&
                    flagShipInMainFleet)
                {
                    type |= SelectStateType.IsFlagShipInMainFleet;
                }
            }
            else
            {
                if (isFlagShipInMainFleet)
                {
                    type |= SelectStateType.IsFlagShipInMainFleet;
                }
            }


            // 選択的であるかの確認
            if (flagShipInMainFleet)
            {
                // The slot's own ship returns here with IsSelecting, so the same-type, fleet,
                // expedition and cost checks are skipped for it.
                type |= SelectStateType.IsSelecting;
                return type;
            }
            
            // 他で設置できないかの確認
            var list = FleetModelManager.Instance.CurrentFleet.ShipList;
            // Unique ids of the current fleet's ships, minus the slot's ship, so replacing that
            // ship with one of the same type is not flagged.
            var ids =FleetModelManager.Instance.BeforeShip != null
                ? list.Where(ship => ship.Id != FleetModelManager.Instance.BeforeShip.Id).Select(s => s.UniqueId)
                : list.Select(s => s.UniqueId);
            // SameType is set when the candidate shares a unique id with one of those ships and is
            // not itself in the current fleet.
            foreach (var id in ids)
            {
                // 他とかぶらないか && 所属途中に選択するので、出来るように
                if (model.UniqueId == id && FleetModelManager.Instance.CurrentFleet.Id != model.FleetId)
                {
                    type |= SelectStateType.SameType;
                }
            }

            // エラーの種類分け
            if (model.FleetId != 0)
            {
                // エラーが所属類だったら
                FleetModel belongFleetModel = GameModel.Instance.GetFleetModelFromID(model.FleetId);
                // A FleetId of 0 skips this block. Otherwise the candidate gets InSameFleet when
                // it belongs to the current fleet and IsExpedition when its fleet's expedition is
                // active.
                if (model.FleetId == FleetModelManager.Instance.CurrentFleet.Id)
                {
                    type |= SelectStateType.InSameFleet;
                }

                if (belongFleetModel.Expedition.IsExpedition)
                {
                    type |= SelectStateType.IsExpedition;
                }
            }

            if (this.IsCostOverFromEachShip(model))
            {
                type |= SelectStateType.IsCostOver;
            }

            return type;
        }

        /// <summary>
        /// Checks run in order: no selection, blocking states, cost overrun (skipped on release),
        /// then a confirmation when the ship is taken from another fleet. onOk runs only when all
        /// pass or the player confirms.
        /// </summary>
        public void CheckCondition(System.Action onOk)
        {
            var afterShip = FleetModelManager.Instance.AfterShip;
            if (afterShip == null)
            {
                PopupWindowManager.Error(TextManager.Get(Fleet.NoOneSelected) /*選ばれていません*/, null);
                return;
            }

            var resultText = GetCriticalState(afterShip);
            if (resultText.Length > 0)
            {
                // エラー呼び出し
                var massageList = new System.Collections.Generic.List<string>();
                // The popup shows a header line and then one line per blocking state, joined by
                // newlines.
                massageList.Add(string.Format(TextManager.Get(Fleet.ReasonForNotDo), TextManager.Get(Fleet.Fleet)));
                for (int i = 0; i < resultText.Length; i++)
                {
                    massageList.Add(string.Format(TextManager.Get(Fleet.Contains), resultText[i]));
                }

                PopupWindowManager.Error(string.Join("\n", massageList.ToArray()), null);
            }
            else
            {
                if (view.FleetRight.IsCostOver && FleetModelManager.Instance.ShipStatus != FleetModelManager.SelectStatus.Release)
                {
                    // エラー呼び出し
                    PopupWindowManager.Error(TextManager.Get(Fleet.CostOver), null);
                }
                else
                {
                    // A selected ship that belongs to a different fleet will leave it, so the
                    // player is asked first and that fleet's number is shown.
                    if (FleetModelManager.Instance.ShipStatus != FleetModelManager.SelectStatus.Release && FleetModelManager.Instance.AfterShip.IsBelongFleet && FleetModelManager.Instance.AfterShip.FleetId != FleetModelManager.Instance.CurrentFleet.Id)
                    {
                        var dst = string.Format(TextManager.Get(Fleet.AreYouSureToChangeShip), FleetModelManager.Instance.AfterShip.FleetId);
                        PopupWindowManager.OpenSelect(TextManager.Get(Fleet.Warning), dst, onOk, null, false);
                    }
                    else
                    {
                        onOk();
                    }
                }
            }
        }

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

        /// <summary>
        /// Must be set before a successful update for the scene change to have a target.
        /// </summary>
        public void SetNextSceneName(string str)
        {
            this.nextSceneName = str;
        }

        /// <summary>
        /// Compares the projected fleet cost with the player's FleetCost limit. For an empty slot
        /// the projection is fleet cost plus the candidate. If the candidate is the slot ship, it
        /// is fleet cost minus that ship. If the candidate is already in this fleet, it is the
        /// unchanged cost. Otherwise the slot ship is swapped out: with limit 100, fleet 90, slot
        /// ship 20 and candidate 30, the result is 100, not over, while a candidate costing 31
        /// gives 101, over.
        /// </summary>
        private bool IsCostOverFromEachShip(ShipModel model)
        {
            var costOver = false;
            var nowFleet = FleetModelManager.Instance.CurrentFleet;
            if (FleetModelManager.Instance.BeforeShip == null)
            {
                costOver = model.Cost + nowFleet.GetCost() > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost;
            }
            else if (model.Id == FleetModelManager.Instance.BeforeShip.Id)
            {
                costOver = nowFleet.GetCost() - model.Cost > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost;
            }
            else if (model.FleetId == FleetModelManager.Instance.CurrentFleet.Id)
            {
                costOver = nowFleet.GetCost() > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost;
            }
            else
            {
                costOver = model.Cost + nowFleet.GetCost() - FleetModelManager.Instance.BeforeShip.Cost > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost;
            }
            return costOver;
        }
    }
}
