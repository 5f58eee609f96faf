/*
 * Runs the screen where a crew member is picked for one slot of the current ship. CreateItem
 * builds the sorted, filtered crew list and makes its first entry the default choice. A tap stores
 * the choice in FleetModelManager.AfterCrew, refreshes the right panel and enables OK only when no
 * blocking state applies. OK passes through CheckCondition before the slot update is sent; success
 * returns to the FleetShipEdit scene, while failure reloads game data and rebuilds the list.
 */
using System;
using UniRx;
using System.Linq;
using System.Collections.Generic;
using VELBEVEX.Text;
using UnityEngine.UI;
using UnityEngine;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet.Select
{
    public class FleetCrewSelectPresenter : FleetCrewListPresenterBase
    {
        [SerializeField]
        private FleetCrewSelectView view;
        /// <summary>
        /// The icon that currently has focus, kept so the next tap can clear its focus before
        /// focusing another icon.
        /// </summary>
        private CrewIconMiddle selectedIcon;

        /// <summary>
        /// Lists open sorted by capability, highest first.
        /// </summary>
        protected override SortType DefaultSortType
        {
            get
            {
                return SortType.Capability;
            }
        }

        protected override SortingOrderType DefaultSortOrder
        {
            get
            {
                return SortingOrderType.Descending;
            }
        }

        public void OnInitialize()
        {
            // The OK button is enabled and titled from the current status here. CreateItem may
            // then disable it again for an empty list or a blocked first entry.
            this.view.FleetRight.OnInitialize();
            this.view.OkButton.Enable = true;
            this.view.OkButton.SetTitle(SingletonClass<FleetModelManager>.Instance.CrewStatus);
            this.CreateItem(this.FilterData);
        }

        public void OnLoadCompleted()
        {
            // Every OK press is gated by CheckCondition, which shows its own error or confirmation
            // and calls back only when the update may go ahead.
            this.view.OkButton.Button().OnClickAsObservableWithTime()
                .Subscribe(x =>
                {
                    this.CheckCondition(() =>
                {
                    // In Release mode, one more confirmation is asked before the slot is emptied.
                    if (SingletonClass<FleetModelManager>.Instance.CrewStatus == FleetModelManager.SelectStatus.Release)
                    {
                        string title = TextManager.Get(VELBEVEX.Text.Fleet.Warning);
                        string text = TextManager.Get(VELBEVEX.Text.Fleet.AreYouSureToDismiss);
                        PopupWindowManager.OpenSelect(title, text, () =>
                            {
                                long shipID = SingletonClass<FleetModelManager>.Instance.CurrentShip.Id;
                                int position = SingletonClass<FleetModelManager>.Instance.CurrentCrewSlot;
                                // Release sends crew ID 0 for the slot instead of a candidate's
                                // ID.
                                long assignCrewID = 0;
                                SingletonClass<FleetModelManager>.Instance.CrewUpdate(shipID, position, assignCrewID, () =>
                                {
                                    // After a successful release, the released crew's ShipId is
                                    // cleared in the local list so the next scene sees them as
                                    // unassigned. This step needs BeforeCrew to be set.
                                    SingletonClass<GameModel>.Instance.CrewModelList[SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id].ShipId = 0;
                                    SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit");
                                }, () =>
                                {
                                    // On failure, game data is reloaded and the list rebuilt so
                                    // the screen matches the stored state again.
                                    SingletonClass<GameModel>.Instance.LoadData(() =>
                                    {
                                        this.OnInitialize();
                                    });
                                });
                            });
                    }
                    else
                    {
                        long shipID = SingletonClass<FleetModelManager>.Instance.CurrentShip.Id;
                        int position = SingletonClass<FleetModelManager>.Instance.CurrentCrewSlot;
                        // The chosen candidate's ID goes into the slot; CheckCondition has already
                        // made sure AfterCrew is not null.
                        long assignCrewID = SingletonClass<FleetModelManager>.Instance.AfterCrew.Id;
                        SingletonClass<FleetModelManager>.Instance.CrewUpdate(shipID, position, assignCrewID, () =>
                        {
                            SingletonMonoBehaviour<MenuManager>.Instance.ChangeScene("FleetShipEdit");
                        }, () =>
                        {
                            SingletonClass<GameModel>.Instance.LoadData(() =>
                            {
                                this.OnInitialize();
                            });
                        });
                    }
                });
                });
        }

        public override void CreateItem(ListFilterData data)
        {
            // data carries the filter and sort settings. The sorted list is then narrowed or
            // reordered depending on whether the slot already holds crew.
            CrewModel[] crewList = SingletonClass<GameModel>.Instance.GetSortedCrewList(data);

            bool isEmptyListener = (SingletonClass<FleetModelManager>.Instance.BeforeCrew == null);
            if (isEmptyListener)
            {
                // Empty slot: crew already on BeforeShip are left out of the list.
                crewList = crewList.Where(crew => crew.ShipId != SingletonClass<FleetModelManager>.Instance.BeforeShip.Id).ToArray();
            }
            else
            {
                // Filled slot: the current crew comes first, then others on that crew's ship, then
                // the rest, each group keeping its sorted order. For example, sorted [A on ship 2,
                // B on ship 1, C on ship 1] with C in the slot becomes [C, B, A].
                IEnumerable<CrewModel> selectCrew = crewList.Where(crew => crew.Id == SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id);
                IEnumerable<CrewModel> sameShipClew = crewList.Where(crew => crew.Id != SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id && crew.ShipId == SingletonClass<FleetModelManager>.Instance.BeforeCrew.ShipId);
                IEnumerable<CrewModel> otherCrew = crewList.Where(crew => crew.Id != SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id && crew.ShipId != SingletonClass<FleetModelManager>.Instance.BeforeCrew.ShipId);
                crewList = selectCrew.Concat(sameShipClew).Concat(otherCrew).ToArray();
            }

            // A previous choice that no longer appears in the list is dropped, so CheckCondition
            // reports that nothing is selected.
            if (!crewList.Contains(SingletonClass<FleetModelManager>.Instance.AfterCrew))
                SingletonClass<FleetModelManager>.Instance.AfterCrew = null;

            this.sortedNum = crewList.Length;
            // With no entries, the right panel shows no candidate and OK is disabled.
            if (this.sortedNum == 0)
            {
                this.view.FleetRight.SetData(null);
                this.view.OkButton.Enable = false;
            }

            this.scroll.Init(this.view.Scroll, this.itemPrefab, true);
            this.scroll.Load(this.sortedNum, (item, index) =>
            {
                CrewModel model = crewList[index];
                item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
                item.SetFilterData(data);
                // The first item becomes the default choice, so with a filled slot the current
                // crew starts selected. This runs when the scroll list fills index 0.
                if (index == 0)
                {
                    item.SetFocus(true);
                    this.selectedIcon = item;
                    this.view.FleetRight.SetData(model, SingletonClass<FleetModelManager>.Instance.BeforeCrew);
                    SingletonClass<FleetModelManager>.Instance.AfterCrew = model;
                    this.view.OkButton.SetTitle(SingletonClass<FleetModelManager>.Instance.CrewStatus);
                    // OK is enabled only when GetCriticalState reports no blocking message for
                    // this crew.
                    this.view.OkButton.Enable = this.GetCriticalState(model).Length == 0;
                }

                this.ShowState(model, item);

                // A tap moves focus to this item and repeats the first item's selection steps for
                // this entry.
                item.SetObserver(() =>
                {
                    if (this.selectedIcon != null)
                    {
                        this.selectedIcon.SetFocus(false);
                    }
                    item.SetFocus(true);
                    this.selectedIcon = item;
                    this.view.FleetRight.SetData(model, SingletonClass<FleetModelManager>.Instance.BeforeCrew);
                    SingletonClass<FleetModelManager>.Instance.AfterCrew = model;
                    this.view.OkButton.SetTitle(SingletonClass<FleetModelManager>.Instance.CrewStatus);
                    this.view.OkButton.Enable = this.GetCriticalState(model).Length == 0;
                });
            });

            this.view.NoValidItem.SetEnable(this.sortedNum);
        }

        /// <summary>
        /// Returns the messages that block assignment. SameType ends the check with its single
        /// message; otherwise an expedition adds one message. An empty array means the crew may be
        /// assigned.
        /// </summary>
        private string[] GetCriticalState(CrewModel model)
        {
            FleetListPresenterBase<CrewModel>.SelectStateType check = Check(model);
            var message = new List<string>();
            if (check.HasFlag(FleetListPresenterBase<CrewModel>.SelectStateType.SameType))
            {
                message.Add(GetMessage(FleetListPresenterBase<CrewModel>.SelectStateType.SameType, FleetListPresenterBase<CrewModel>.MessageType.Crew));
                return message.ToArray();
            }
            // 別の艦が遠征中なら警告
            if (check.HasFlag(FleetListPresenterBase<CrewModel>.SelectStateType.IsExpedition))
            {
                message.Add(GetMessage(FleetListPresenterBase<CrewModel>.SelectStateType.IsExpedition, FleetListPresenterBase<CrewModel>.MessageType.Common));
            }
            return message.ToArray();
        }

        /// <summary>
        /// Marks a list item by its flags. When messages exist, SameType or IsExpedition gives
        /// Attention styling and disables the item; other flags give Negative styling and keep it
        /// enabled.
        /// </summary>
        private void ShowState(CrewModel model, CrewIconMiddle item)
        {
            FleetListPresenterBase<CrewModel>.SelectStateType check = Check(model);
            string[] array = MakeMassage(check, FleetListPresenterBase<CrewModel>.MessageType.Crew);
            if (array != null)
            {
                var effect = IconMiddleBase.TextEffectType.Positive;
                bool isEnable = check.HasFlag(FleetListPresenterBase<CrewModel>.SelectStateType.SameType) || check.HasFlag(FleetListPresenterBase<CrewModel>.SelectStateType.IsExpedition);
                effect = (isEnable ? IconMiddleBase.TextEffectType.Attention : IconMiddleBase.TextEffectType.Negative);
                item.ResetMessageNo();
                item.SetTextEffect(true, array, effect);
                item.SetEnable(!isEnable);
            }
        }

        /// <summary>
        /// Builds the flag set for a candidate against the current ship. IsSelecting marks the crew
        /// now in the slot, SameType a shared UniqueId with the ship's other crew, InSameShip a
        /// crew already aboard, and IsExpedition a crew whose ship's fleet is away.
        /// </summary>
        public FleetListPresenterBase<CrewModel>.SelectStateType Check(CrewModel model)
        {
            FleetListPresenterBase<CrewModel>.SelectStateType selectStateType = FleetListPresenterBase<CrewModel>.SelectStateType.None;

            // The current crew is not also flagged InSameShip, but still gets the expedition check.
            if (SingletonClass<FleetModelManager>.Instance.BeforeCrew != null && model.Id == SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id)
            {
                selectStateType |= FleetListPresenterBase<CrewModel>.SelectStateType.IsSelecting;
            }

            CrewModel[] crews = SingletonClass<FleetModelManager>.Instance.CurrentShip.CrewList;
            // Collects the UniqueIds of the current ship's crew. When the slot has crew, that crew
            // is left out; when it is empty, entries with ID 0 are left out.
            IEnumerable<int> uniqueIdList = (SingletonClass<FleetModelManager>.Instance.BeforeCrew != null 
                ? crews.Where(crew => crew != null && crew.Id != SingletonClass<FleetModelManager>.Instance.BeforeCrew.Id).Select(s => s.UniqueId)
                : crews.Where(c => c != null && c.Id != 0).Select(s => s.UniqueId));

            foreach (int uniqueId in uniqueIdList)
            {
                // Example: the ship carries a crew with UniqueId 7, so a candidate with UniqueId 7
                // on another ship is flagged SameType, while one already on this ship is not.
                if ((model.UniqueId == uniqueId) && (SingletonClass<FleetModelManager>.Instance.CurrentShip.Id != model.ShipId))
                {
                    selectStateType |= FleetListPresenterBase<CrewModel>.SelectStateType.SameType;
                }
            }

            if (model.ShipId != 0)
            {
                if (model.ShipId == SingletonClass<FleetModelManager>.Instance.CurrentShip.Id && !selectStateType.HasFlag(FleetListPresenterBase<CrewModel>.SelectStateType.IsSelecting))
                {
                    selectStateType |= FleetListPresenterBase<CrewModel>.SelectStateType.InSameShip;
                }

                // 別の艦隊が遠征中なら警告
                ShipModel ship = SingletonClass<GameModel>.Instance.ShipModelList[model.ShipId];
                // A missing fleet or fleet ID 0 never adds the expedition flag.
                FleetModel fleet = SingletonClass<GameModel>.Instance.GetFleetModelFromID(ship.FleetId);
                if (fleet != null && fleet.Id != 0 && fleet.Expedition.IsExpedition)
                {
                    selectStateType |= FleetListPresenterBase<CrewModel>.SelectStateType.IsExpedition;
                }
            }
            return selectStateType;
        }

        /// <summary>
        /// Decides whether the OK action may run. With no choice, or with blocking states, it shows
        /// an error. Moving a crew from another ship asks first and runs onOk only on confirmation;
        /// any other case runs onOk at once.
        /// </summary>
        public void CheckCondition(System.Action onOk)
        {
            // 乗員指定
            if (SingletonClass<FleetModelManager>.Instance.AfterCrew == null)
            {
                PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoOneSelected), null);
                return;
            }

            var array = GetCriticalState(SingletonClass<FleetModelManager>.Instance.AfterCrew);
            if (array.Length > 0)
            {
                // The first line states what cannot be done, followed by one line per blocking
                // reason, all joined with newlines.
                var messages = new System.Collections.Generic.List<string>();
                messages.Add(string.Format(TextManager.Get(VELBEVEX.Text.Fleet.ReasonForNotDo), TextManager.Get(VELBEVEX.Text.Fleet.Deployment)));
                for (int i = 0; i < array.Length; i++)
                {
                    messages.Add(string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Contains), array[i]));
                }
                PopupWindowManager.Error(string.Join("\n", messages.ToArray()), null);
            }
            else if (SingletonClass<FleetModelManager>.Instance.CrewStatus != FleetModelManager.SelectStatus.Release &&
               SingletonClass<FleetModelManager>.Instance.AfterCrew.IsBelong && SingletonClass<FleetModelManager>.Instance.AfterCrew.ShipId != SingletonClass<FleetModelManager>.Instance.CurrentShip.Id)
            {
                // Outside Release mode, a candidate assigned to another ship needs a confirmation
                // naming that ship before it is moved.
                var text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.AreYouSureToChange), SingletonClass<FleetModelManager>.Instance.AfterCrew.GetAssignShipName());
                PopupWindowManager.OpenSelect(TextManager.Get(VELBEVEX.Text.Fleet.Warning), text, onOk, null);
            }
            else
            {
                onOk();
            }
        }

        public void OnForeground()
        {
            // Foreground and animation calls are forwarded to the right panel and do nothing else
            // here.
            this.view.FleetRight.OnForeground();
        }

        public void StartAnimation()
        {
            this.view.FleetRight.StartAnimation();
        }

        public void EndAnimation()
        {
            this.view.FleetRight.EndAnimation();
        }
	}

}
