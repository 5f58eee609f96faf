/*
 * Ties a sort control to a default filter and turns selection-state bit flags into display
 * messages. InitSortStatus builds a filter from the overridable defaults and hands it to the sort
 * control along with a callback into CreateItem, which derived lists override to fill themselves.
 * MakeMassage splits a combined state into single flags and asks GetMessage for each text.
 */
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Text;
using Marine.Menu.Popup;
using UnityEngine;

namespace Marine.Menu.Fleet
{
    public abstract class FleetListPresenterBase<T> : MonoBehaviour
	{
		/// <summary>
		/// Sort control set in the Inspector; it holds the current filter returned by FilterData
		/// and receives the callback into CreateItem.
		/// </summary>
		[SerializeField]
		SortButtonStatus sortStatus = default;

        protected int allNum = 0;
        protected int sortedNum = 0;
        /// <summary>
        /// GetMessage inserts this into the same-fleet message, so derived classes set it before
        /// asking for messages; while it is empty, the slot placeholder is filled with nothing.
        /// </summary>
        protected string slotNoText = string.Empty;
        
        /// <summary>
        /// Receives filter data through the sort control's callback; the base does nothing, so
        /// derived lists override it to build their items.
        /// </summary>
        public virtual void CreateItem(ListFilterData data)
		{
		}
        #region フィルター・ソート関連
        protected virtual SortType DefaultSortType
        {
            get
            {
                return SortType.GetTime;
            }
        }
        protected virtual SortingOrderType DefaultSortOrder
        {
            get
            {
                return SortingOrderType.Descending;
            }
        }
        protected ListFilterData FilterData
        {
            get
            {
                return sortStatus.FilterData;
            }
        }

        protected void InitSortStatus()
        {
            // The component's ToString(), which in Unity combines object name and type, is the
            // first argument; the lambda routes later filter data to the virtual CreateItem.
            sortStatus.Init(ToString(), CreateFilter(), data => { CreateItem(data);}, false);
		}

        ListFilterData CreateFilter()
        {
            var filter = new ListFilterData();
            // Resetting first means any field not set below keeps its reset state; main key and
            // order then come from the overridable defaults, with ID fixed as the secondary key.
            filter.ResetFilter();
            filter.sortTypeMain = DefaultSortType;
            filter.sortTypeSub = SortType.ID;
            filter.sortOrder = DefaultSortOrder;
            return filter;
        }

        #endregion
        #region メッセージ取得


        /// <summary>
        /// Each member is a distinct bit, so one value can combine several states, e.g. IsLocked |
        /// InOtherFleet is 128 + 1 = 129.
        /// </summary>
        [System.FlagsAttribute]
        public enum SelectStateType
        {
            None = 0,
            /// <summary>
            /// 他のフリートのメンバー
            /// </summary>
            InOtherFleet = 1 << 0,
            /// <summary>
            /// 他のフリートの艦船
            /// </summary>
            InOtherShip = 1 << 1,
            /// <summary>
            /// 同じフリートのメンバー
            /// </summary>
            InSameFleet = 1 << 2,
            /// <summary>
            /// 同じ艦船
            /// </summary>
            InSameShip = 1 << 3,
            /// <summary>
            /// 艦船に搭乗中の艦娘を選んだ時
            /// </summary>
            IsBelonging = 1 << 4,
            /// <summary>
            /// 既に選択した艦船もしくは艦娘
            /// </summary>
            SameType = 1 << 5,
            /// <summary>
            /// 既に選択中の全く同じ艦船もしくは艦娘
            /// </summary>
            IsSelecting = 1 << 6,
            /// <summary>
            /// ロックされている艦もしくは艦娘
            /// </summary>
            IsLocked = 1 << 7,
            /// <summary>
            /// 装備できない
            /// </summary>
            NotEquipable = 1 << 8,
            /// <summary>
            /// 旗艦
            /// </summary>
            IsFlagShipInMainFleet = 1 << 9,
            /// <summary>
            /// 遠征中
            /// </summary>
            IsExpedition = 1 << 10,
            /// <summary>
            /// 設定コスト超過
            /// </summary>
            IsCostOver = 1 << 11,
        }
        
        /// <summary>
        /// Selects wording variants in GetMessage; only SameType and IsBelonging depend on it.
        /// </summary>
        public enum MessageType 
        {
            Common,
            Ship,
            Crew,
            Parts,
        }

        /// <summary>
        /// ステータス表示を有線順で返す
        /// </summary>
        public string[] MakeMassage(SelectStateType state, MessageType type = MessageType.Common)
        {
            //SelectStateTypeのフラグ全てを取得して
            var val = System.Enum.GetValues(typeof(SelectStateType))
                .Cast<SelectStateType>()
                .Where(e => e != SelectStateType.None && state.HasFlag(e))
                //出力して配列にする
                .ToArray();
            // None is filtered out above because HasFlag(None) is true for any value; with no
            // flags set the caller gets null, not an empty array.
            if (val.Length == 0) { return null; }

            //必要な数だけメッセージを作る
            var strs = new List<string>();
            // Enum.GetValues returns members in ascending value order, so messages follow bit
            // order: state 129 yields the InOtherFleet text first, then the IsLocked text.
            for (var i = 0; i < val.Length; i++)
            {
                strs.Add(GetMessage(val[i], type));
            }
            return strs.ToArray();
        }
        public string GetMessage(SelectStateType state, MessageType type = MessageType.Common)
        {
            var text = string.Empty;
            // Matches single flags only; a combined value or None falls through and returns an
            // empty string.
            switch (state)
            {
                case SelectStateType.InOtherFleet:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.InOtherFleet);
                    break;
                case SelectStateType.InOtherShip:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.InOtherShip);
                    break;
                case SelectStateType.InSameFleet:
                    text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.InSameFleet), slotNoText);
                    break;
                case SelectStateType.InSameShip:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.InSameShip);
                    break;
                case SelectStateType.SameType:
                    // Parts has no case here, so SameType with Parts returns an empty string.
                    switch (type)
                    {
                        case MessageType.Common:
                        case MessageType.Ship:
							text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.TheSameShip);
                            break;
                        case MessageType.Crew:
							text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.TheSameCrew);
                            break;
                        default:
                            break;
                    }
                    break;
                case SelectStateType.IsSelecting:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsSelecting);
                    break;
                case SelectStateType.IsBelonging:
                    // Only Common gets the general wording; Ship, Crew and Parts all get the ship
                    // variant.
                    if (type == MessageType.Common)
                    {
						text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsBelonging);
                    }
                    else
                    {
						text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsBelongingShip);
                    }
                    break;
                case SelectStateType.IsLocked:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsLocked);
                    break;
                case SelectStateType.NotEquipable:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.NotEquipable);
                    break;
                case SelectStateType.IsFlagShipInMainFleet: 
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.FlagShipInMainFleet);
                    break;
                case SelectStateType.IsExpedition:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsExpedition);
                    break;
                case SelectStateType.IsCostOver:
					text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsCostOver);
                    break;
            }

            return text;
        }

        #endregion
    }
}
