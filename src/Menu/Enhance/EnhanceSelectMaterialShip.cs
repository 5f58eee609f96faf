/*
 * Builds the scrollable list of ships that can be picked as enhancement material, and drives each
 * icon's focus and enabled state. GetMaterialShipList maps the base model's material entries to
 * ship models, sorts them, and groups them as free, locked, then fleet. OnCreateItem keeps that
 * array in shipModelList and fills the scroll from it. Every later index-based call assumes that
 * scroll item i shows shipModelList[i]. Locked or fleet-assigned ships are kept unfocused and
 * disabled in every path that sets focus or enabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance
{
	public class EnhanceSelectMaterialShip : EnhanceSelectMaterialBase
	{
		[SerializeField] ShipIconMiddle itemPrefab;

		ScrollAssistant<ShipIconMiddle> scroll = new ScrollAssistant<ShipIconMiddle>();

		/// <summary>
		/// Set by OnCreateItem in the same order as the scroll items, so an item index also indexes
		/// this array.
		/// </summary>
		ShipModel[] shipModelList;

		/// <summary>
		/// Returns the sorted materials with free ships first, then locked ones, then fleet ships
		/// that are not locked, each group keeping its sorted order. The three filters cover every
		/// ship exactly once, so the groups fill the array exactly. The groups are built with
		/// ToArray before the copy, so overwriting materialList in place reads no half-written
		/// data. Example: sorted [A locked, B free, C fleet, D free] becomes [B, D, A, C].
		/// </summary>
		public ShipModel[] GetMaterialShipList(ListFilterData data)
		{
			var materialList = Model.MaterialList.Select(x => SingletonClass<GameModel>.Instance.ShipModelList[x.Value.Id]).ToArray();
			var sorter = new SortFilterShip();
			materialList = sorter.Do(materialList, data, SortingBelongType.None);

			var freeList = materialList.Where(x => !x.IsBelongFleet && !x.IsLock).ToArray();
			var lockList = materialList.Where(x => x.IsLock == true).ToArray();
			var fleetList = materialList.Where(x => !x.IsLock && x.IsBelongFleet == true).ToArray();

			freeList.CopyTo(materialList, 0);
			lockList.CopyTo(materialList, freeList.Length);
			fleetList.CopyTo(materialList, freeList.Length + lockList.Length);

			return materialList;
		}

		protected override void OnCreateItem(ListFilterData data, Action<bool, long> onClick)
		{
			shipModelList = GetMaterialShipList(data);
			var num = shipModelList.Length;
			// Shows the empty-list text when no ship qualifies.
			View.SetNoneText(num == 0);
			scroll.Init(View.Scroll, itemPrefab, true);
			scroll.Load(num, (item, index) =>
			{
				var model = shipModelList[index];
				item.Init(model, IconMiddleBase.DetailButtonMode.LongPress);
				item.SetFilterData(data);
				SetTextEffect(item, model, false);

				SetSelection(model.Id);
				// The condition reads as (not capped and not at max) or already focused. A focused
				// item can therefore always be unfocused, while new selections stop at the limit.
				// Locked and fleet ships never toggle.
				item.SetObserverTimeZero(() =>
				{
					if (!Model.IsCapExp && !IsSelectMax || item.GetFocus())
					{
						if (!model.IsLock && !model.IsBelongFleet)
						{
							item.SetFocus(!item.GetFocus());
						}
					}
					// Passes the inverse of the focus as it is after any toggle, together with the
					// ship id.
					onClick(!item.GetFocus(), model.Id);
					LimitSelectedStuff();
				});
				item.SetOnDetailClose(() =>
				{
					SetTextEffect(item, model, false);
				});
			}
			);

		}

		/// <summary>
		/// Finds the first item whose ship id matches and sets its focus. The focus is forced off
		/// for a locked or fleet ship, whatever bFocus says.
		/// </summary>
		protected override void SetFocus(long id, bool bFocus)
		{
			for (var i = 0; i < scroll.Items.Count; i++)
			{
				var model = shipModelList[i];
				if (model.Id == id)
				{
					if (model.IsLock || model.IsBelongFleet) { bFocus = false; }
					scroll.Items[i].SetFocus(bFocus);
					break;
				}
			}
		}

		protected override void ResetItemDisp()
		{
			scroll.ForLoop((item, index) =>
			{
				item.SetFocus(false);
				SetItemEnable(index, true);
			});

		}

		/// <summary>
		/// When limited, only items that are already focused stay enabled. SetItemEnable still
		/// keeps locked and fleet ships disabled either way.
		/// </summary>
		protected override void LimitItem(bool isLimit)
		{
			scroll.ForLoop((item, index) =>
			{
				if (isLimit)
				{
					SetItemEnable(index, item.GetFocus());
				}
				else
				{
					SetItemEnable(index, true);
				}
			});
		}

		/// <summary>
		/// Starts from a reset filter, sorted by rarity in ascending order.
		/// </summary>
		protected override ListFilterData GetDefaultSortType()
		{
			var result = new ListFilterData();
			result.ResetFilter();
			result.sortTypeMain = SortType.Rarity;
			result.sortOrder = SortingOrderType.Ascending;
			return result;
		}

		protected override int GetMaterialNum()
		{
			return shipModelList.Length;
		}

		protected override void SetTargetStatus()
		{
			View.SetShipStatus(SingletonClass<EnhanceModel>.Instance.SelectedShipModel);
		}

		/// <summary>
		/// Locked is checked before fleet membership, so a ship that is both shows the lock text.
		/// Free ships show the overlimit experience that their MaterialList entry adds, which
		/// requires an entry under model.Id.
		/// </summary>
		void SetTextEffect(ShipIconMiddle icon, ShipModel model, bool isLimit)
		{
			if (model.IsLock)
			{
				icon.SetTextEffect(true, "ロックされています", IconMiddleBase.TextEffectType.Negative);
				icon.SetEnable(false);
			}
			else if (model.IsBelongFleet)
			{
				icon.SetTextEffect(true, "編成中", IconMiddleBase.TextEffectType.Negative);
				icon.SetEnable(false);
			}
			else
			{
				icon.SetTextEffect(true, string.Format(TextManager.Get(VELBEVEX.Text.Enhance.GetOverlimitExp), Model.MaterialList[model.Id].AddOverlimitExp), IconMiddleBase.TextEffectType.Positive);
				icon.SetEnable(true);
			}
		}

		/// <summary>
		/// Disables locked or fleet ships no matter what enable says, so they cannot be turned on
		/// by reset or limit passes.
		/// </summary>
		void SetItemEnable(int index, bool enable)
		{
			var model = shipModelList[index];
			if (model.IsLock || model.IsBelongFleet) { enable = false; }
			scroll.Items[index].SetEnable(enable);
		}
	}
}
