/*
 * Runs the crew selling screen: a scrollable list of the player's crews from which up to
 * MaxSellNum can be picked for sale, with a row of small icons mirroring the picks. Picks are kept
 * in FleetModelManager's SellCrewList, whose slot keys index the crewIconMini array and whose
 * reactive values drive those icons. The calls must come in order OnAwake, OnInitialize,
 * OnLoadCompleted, since the icons and the sell list must exist before the subscriptions reach
 * them. Every selection change recomputes the worker total, the OK button state and, at the limit,
 * which rows can be tapped.
 */
using VELBEVEX.Text;
using Marine.Menu.Fleet.Popup;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Sell
{
	public class FleetCrewSellPresenter : FleetCrewListPresenterBase
	{
		// 最大売却数
		private const int MaxSellNum = 12;

		#region SerializedFields
		[SerializeField]
		private FleetCrewSellView view = null;

		[SerializeField]
		private CrewIconMini crewIconMiniPrefab = null;

		[SerializeField]
		private SellCrewConfirmPopupPresenter sellCrewConfirmPopupPrefab = null;

		[SerializeField]
		private SellResultPopupPresenter sellResultPopupPrefab = null;
		#endregion

		/// <summary>
		/// Count of crews picked, kept in step with SellCrewList by each add and remove; checked
		/// against MaxSellNum.
		/// </summary>
		private int currentSelectNo;

		/// <summary>
		/// One preallocated icon per sell slot; its length sets how many icons CreateCrewIconSmall
		/// makes.
		/// </summary>
		private CrewIconMini[] crewIconMini = new CrewIconMini[MaxSellNum];

		/// <summary>
		/// Crews in the order the scroll rows use, so a row index maps straight to its crew.
		/// </summary>
		private CrewModel[] crewList;

		#region PublicMethods
		public override void OnAwake()
		{
			base.OnAwake();

			// The sell list is built before the icons so both exist when OnLoadCompleted
			// subscribes.
			SingletonClass<FleetModelManager>.Instance.CreateSellCrewList();

			CreateCrewIconSmall();
		}

		public void OnInitialize()
		{
			SingletonClass<FleetModelManager>.Instance.ClearSellCrewList();

			currentSelectNo = 0;

			CreateItem(FilterData);

			// Run after the clear so the worker total shows zero.
			SetAquireList();

			view.OkButton.Enable = false;
		}


		public void OnLoadCompleted()
		{
			// On OK the picks go through CheckCondition, then a confirm popup, then the sale
			// request.
			view.OkButton.Button().OnClickAsObservableWithTime(0.5f)
				.Subscribe(x =>
				{
					CheckCondition(() =>
					{
						// Read before selling so the result popup gets the worker count from
						// before the sale.
						int beforeWorker = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.ResourceWorker);

						var crewlist = SingletonClass<FleetModelManager>.Instance.SellCrewList.Values;

						CrewModel[] crews = crewlist
							.Where(crew => crew.Value != null)
							.Select(crew => crew.Value)
							.ToArray();

						// Ids are taken before the popup opens, so the request sends exactly the
						// crews that were confirmed.
						long[] ids = crews
							.Select(crew => crew.Id)
							.ToArray();

						SellCrewConfirmPopupPresenter.Show(sellCrewConfirmPopupPrefab, crews,
							() =>
							{
								SingletonClass<FleetModelManager>.Instance.CrewSellPlay(ids,
									() =>
									{
										SellConfirmPopupPresenterBase<CrewIconMini, CrewModel>.Close();
										SellResultPopupPresenter.Show(sellResultPopupPrefab, SellResultPopupPresenter.SellType.Crew, beforeWorker);
										Reset();
									},
									() =>
									{
										// The other callback reloads game data and then rebuilds
										// the screen from a clear state.
										SingletonClass<GameModel>.Instance.LoadData(() =>
										{
											OnInitialize();
											Reset();
										});
									});
							});
					});
				});

			// Each slot's icon shows and initialises when its slot holds a crew and hides when it
			// is emptied; AddTo ends the subscription with this GameObject.
			foreach (var crewModel in SingletonClass<FleetModelManager>.Instance.SellCrewList)
			{
				crewModel.Value
					.Subscribe(model =>
					{
						if (model == null)
						{
							crewIconMini[crewModel.Key].gameObject.SetActive(false);
						}
						else
						{
							crewIconMini[crewModel.Key].gameObject.SetActive(true);
							crewIconMini[crewModel.Key].Init(model);
						}
					})
					.AddTo(this.gameObject);
			}
		}


		public override void CreateItem(ListFilterData data)
		{
			crewList = SingletonClass<GameModel>.Instance.GetSortedCrewList(data, SortingBelongType.Descending, null);

			// false sorts before true, so free crews come first; OrderBy is stable, so the
			// descending order is kept within each group.
			crewList = crewList.OrderBy(x => x.IsLock || x.IsBelong).ToArray();

			sortedNum = crewList.Length;

			scroll.Init(view.Scroll, itemPrefab, true);
			scroll.Load(sortedNum, (item, index) =>
			{
				CrewModel model = crewList[index];

				item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);

				item.SetFilterData(data);

				ShowState(model, item);

				// Runs when the detail view closes. If the crew is now locked, it is dropped from
				// the picks and unfocused, and the count, limit view and totals are refreshed. In
				// every case its row state and the OK button are updated again.
				item.SetOnDetailClose(() =>
				{
					if (model.IsLock)
					{
						bool isSellItem = SingletonClass<FleetModelManager>.Instance.IsInCrewSellList(crewList[index].Id);
						if (isSellItem)
						{
							currentSelectNo--;

							SingletonClass<FleetModelManager>.Instance.RemoveSellCrewList(model);
						}

						if (item.GetFocus()) item.SetFocus(false);

						// At 12 or 11 picks the row enablement must be recomputed; see SetView.
						if (currentSelectNo == MaxSellNum || currentSelectNo == MaxSellNum - 1)
						{
							SetView();
						}
						SetAquireList();
						// OK stays off while any picked crew is assigned to a ship or locked. With
						// no picks Any is false, so OK is on and CheckCondition reports that
						// nobody is selected.
						view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
							crew.Value != null &&
							(Check(crew.Value).HasFlag(SelectStateType.IsBelonging) || Check(crew.Value).HasFlag(SelectStateType.IsLocked)));
					}

					Check(model);

					ShowState(model, item);

					view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
					crew.Value != null &&
					(Check(crew.Value).HasFlag(SelectStateType.IsBelonging) || Check(crew.Value).HasFlag(SelectStateType.IsLocked)));
				} );

				bool isSold = SingletonClass<FleetModelManager>.Instance.IsInCrewSellList(crewList[index].Id);
				item.SetFocus(isSold);

				// Tap handler. Disabled rows are ignored, and at MaxSellNum a new pick is refused
				// without changing anything. Otherwise the crew is added or removed and the row
				// focus flips.
				item.SetObserverTimeZero(() =>
				{
					if (item.GetEnable())
					{
						bool isSellItem = SingletonClass<FleetModelManager>.Instance.IsInCrewSellList(crewList[index].Id);

						if (!isSellItem)
						{
							if (currentSelectNo == MaxSellNum) return;

							currentSelectNo++;

							SingletonClass<FleetModelManager>.Instance.AddSellCrewList(model);
						}
						else
						{
							currentSelectNo--;

							SingletonClass<FleetModelManager>.Instance.RemoveSellCrewList(model);
						}

						item.SetFocus(!item.GetFocus());

						if (currentSelectNo == MaxSellNum || currentSelectNo == MaxSellNum - 1)
						{
							SetView();
						}

						SetAquireList();
						view.OkButton.Enable = !SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
							crew.Value != null &&
							(Check(crew.Value).HasFlag(SelectStateType.IsBelonging) || Check(crew.Value).HasFlag(SelectStateType.IsLocked)));
					}
				});

			});

			// The total shown next to the list is the player's crew limit, not the number listed.
			allNum = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.CrewCount;
			view.NoValidItem.SetEnable(sortedNum);
			view.SetItemNumber(sortedNum, allNum);
		}

		/// <summary>
		/// Gives one message per blocking flag, assigned first and then locked; an empty array
		/// means nothing blocks the sale.
		/// </summary>
		private string[] GetCriticalState(SelectStateType state)
		{
			List<string> messages = new List<string>();

			if (state.HasFlag(SelectStateType.IsBelonging))
			{
				messages.Add(GetMessage(SelectStateType.IsBelonging, MessageType.Common));
			}
			if (state.HasFlag(SelectStateType.IsLocked))
			{
				messages.Add(GetMessage(SelectStateType.IsLocked, MessageType.Common));
			}

			return messages.ToArray();
		}

		/// <summary>
		/// A crew with any status message gets a text effect. It is negative and the row is
		/// disabled when the crew is assigned or locked, and positive otherwise. A crew with no
		/// message is shown plain and enabled.
		/// </summary>
		private void ShowState(CrewModel model, CrewIconMiddle item)
		{
			SelectStateType selectState = Check(model);

			string[] messages = MakeMassage(selectState, MessageType.Common);

			if (messages != null)
			{
				IconMiddleBase.TextEffectType messageType = IconMiddleBase.TextEffectType.Positive;

				bool negativeShipsSortPatterns = selectState.HasFlag(SelectStateType.IsBelonging) || selectState.HasFlag(SelectStateType.IsLocked);

				if (negativeShipsSortPatterns)
				{
					messageType = IconMiddleBase.TextEffectType.Negative;
				}
				else
				{
					messageType = IconMiddleBase.TextEffectType.Positive;
				}

				item.ResetMessageNo();
				item.SetTextEffect(true, messages, messageType);
				item.SetEnable(!negativeShipsSortPatterns);
			}
			else
			{
				item.SetTextEffect(false, messages, IconMiddleBase.TextEffectType.Positive);
				item.SetEnable(true);
			}
		}

		/// <summary>
		/// Builds the flags from the crew: a nonzero ShipId sets IsBelonging and IsLock sets
		/// IsLocked, so an assigned, locked crew gets both.
		/// </summary>
		public SelectStateType Check(CrewModel model)
		{
			SelectStateType selectState = SelectStateType.None;

			if (model.ShipId != 0)
			{
				selectState |= SelectStateType.IsBelonging;
			}

			if (model.IsLock)
			{
				selectState |= SelectStateType.IsLocked;
			}

			return selectState;
		}

		/// <summary>
		/// Calls onOk only when at least one crew is picked and none is assigned or locked;
		/// otherwise it shows an error popup and returns.
		/// </summary>
		public void CheckCondition(Action onOk)
		{
			bool targetCrewExists = SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
				crew.Value != null);

			if (!targetCrewExists)
			{
				PopupWindowManager.Error(TextManager.Get(VELBEVEX.Text.Fleet.NoOneSelected), null);
				return;
			}

			bool isAnyCrewBelonging = SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
				crew.Value != null &&
				Check(crew.Value).HasFlag(SelectStateType.IsBelonging));

			bool isAnyCrewLocked = SingletonClass<FleetModelManager>.Instance.SellCrewList.Values.Any(crew =>
				crew.Value != null &&
				Check(crew.Value).HasFlag(SelectStateType.IsLocked));

			SelectStateType state = SelectStateType.None;

			if (isAnyCrewBelonging) state |= SelectStateType.IsBelonging;
			if (isAnyCrewLocked) state |= SelectStateType.IsLocked;

			string[] messages = GetCriticalState(state);

			// The text is a header line, then one Contains line per message, with newlines only
			// between lines. With both flags set this gives three lines.
			if (messages.Length > 0)
			{
				string s = string.Empty;
				s += string.Format(TextManager.Get(VELBEVEX.Text.Fleet.ReasonForNotDo), TextManager.Get(VELBEVEX.Text.Fleet.Retire));
				s += "\n";
				for (int i = 0; i < messages.Length; i++)
				{
					s += string.Format(TextManager.Get(VELBEVEX.Text.Fleet.Contains), messages[i]);
					if (i != messages.Length - 1)
					{
						s += "\n";
					}
				}
				PopupWindowManager.Error(s, null);
				return;
			}

			onOk();
		}

		#endregion

		#region PrivateMethods

		/// <summary>
		/// Sums SellWorker from the rarity master entry of each picked crew. For example, entries
		/// of 3 and 5 show 8 workers, and no picks show 0.
		/// </summary>
		private void SetAquireList()
		{
			var crewlist = SingletonClass<FleetModelManager>.Instance.SellCrewList.Values;

			CrewModel[] crews = crewlist
				.Where(crew => crew.Value != null)
				.Select(crew => crew.Value)
				.ToArray();

			int totalWorker = 0;
			for(int i = 0; i < crews.Length; i++)
			{
				totalWorker += SingletonClass<GameModel>.Instance.MasterModel.CrewRarityMasterModelList[crews[i].Rarity].SellWorker;
			}

			view.SetFactoryWorker(totalWorker);
		}

		/// <summary>
		/// At MaxSellNum every unpicked row is disabled so no more can be chosen. At one below,
		/// every row is re-enabled and ShowState disables assigned or locked rows again, which
		/// undoes the limit after a deselect.
		/// </summary>
		private void SetView()
		{
			scroll.ForLoop((item, index) =>
			{
				if (currentSelectNo == MaxSellNum)
				{
					bool isSold = SingletonClass<FleetModelManager>.Instance.IsInCrewSellList(crewList[index].Id);

					if (!isSold)
					{
						item.SetEnable(false);
					}
				}
				else if (currentSelectNo == MaxSellNum - 1)
				{
					CrewModel model = crewList[index];

					item.SetEnable(true);

					ShowState(model, item);
				}
			});
		}

		/// <summary>
		/// Unlike OnInitialize, it turns OK off before recomputing the worker total.
		/// </summary>
		public void Reset()
		{
			SingletonClass<FleetModelManager>.Instance.ClearSellCrewList();

			currentSelectNo = 0;

			CreateItem(FilterData);

			view.OkButton.Enable = false;

			SetAquireList();
		}
        #endregion

        /// <summary>
        /// Makes the icons under IconSmallBase hidden, so each one appears only when its slot gets
        /// a crew.
        /// </summary>
        private void CreateCrewIconSmall()
		{
			for (int i = 0; i < crewIconMini.Length; i++)
			{
				CrewIconMini icon = GameObject.Instantiate(crewIconMiniPrefab, view.IconSmallBase, false);
				icon.gameObject.SetActive(false);

				this.crewIconMini[i] = icon;
			}
		}
	}
}
