/*
 * Builds recommendations by greedy selection. Each routine copies every owned ship, crew or parts
 * model out of GameModel and lets the matching sort-filter class filter them by nation and order
 * them descending by the stat the policy selects. It then walks that order and keeps the first
 * fitting entries, up to six. OrganaizationFleet also enforces the player's fleet cost limit and
 * counts skipped over-cost ships in the static CostOverNum, which the fleet preview reads
 * afterwards. OrganaizationShip uses bit flags in Data.other to decide whether crew and parts are
 * rebuilt.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Marine.Menu.Sally;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 艦隊の自動編成の処理
    /// </summary>
    public static class FleetAutoOrganaization
    {
        /// <summary>艦隊自動編成方式 総合力、火力、耐久</summary>
        public enum Policy
        {
            TotalPower,
            FirePower,
            Durability
        }

        /// <summary>
        /// Conditions for one run: policy picks the sort key and nation goes into the country
        /// filter. other is the ship type filter in OrganaizationFleet and a set of
        /// TypeCrew/TypeParts bit flags in OrganaizationShip.
        /// </summary>
        public class Data
        {
            public Policy policy;
            public int nation;
            public int other;

            /// <summary>
            /// With other at -1 every bit is set, so OrganaizationShip rebuilds both crew and
            /// parts.
            /// </summary>
            public void SetDefault()
            {
                policy = Policy.TotalPower;
                nation = -1;
                other = -1;
            }
        }

        /// <summary>
        /// These are bit positions, not masks: crew is tested with 1 &lt;&lt; 1 (2) and parts with
        /// 1 &lt;&lt; 2 (4).
        /// </summary>
        public const int TypeCrew = 1;
        public const int TypeParts = 2;

        /// <summary>
        /// Shared static state: reset at the start of each OrganaizationFleet call and read later
        /// by the fleet preview, so it reflects only the latest run.
        /// </summary>
        public static int CostOverNum = 0;

        /// <summary>
        /// Enum.ToObject does not validate, so an int outside 0–2 yields an unnamed Policy value,
        /// which GetSortType maps to Attack.
        /// </summary>
        public static Policy IntToPosicy(int policy)
        {
            return (Policy)Enum.ToObject(typeof(Policy), policy);
        }

        /// <summary>
        /// 指定された条件で艦隊の自動編成を行う
        /// </summary>
        public static long[] OrganaizationFleet(Data data, FleetModel fleet)
        {
            // ソートフィルタ クラス
            SortFilterShip sortFilterList = new SortFilterShip();

            // フィルタデータを作成
            ListFilterData filterData;
            filterData = new ListFilterData();

            // Sized to the dictionary so that CopyTo below fills it exactly.
            ShipModel[] shipModelArray = new ShipModel[SingletonClass<GameModel>.Instance.ShipModelList.Count];

            filterData.ResetFilter();
            filterData.filters[FilterType.Country.GetHashCode()] = data.nation;
            filterData.filters[FilterType.Type.GetHashCode()] = data.other;
            filterData.sortOrder = SortingOrderType.Descending;
            filterData.sortTypeMain = GetSortType(data);

            SingletonClass<GameModel>.Instance.ShipModelList.Values.CopyTo(shipModelArray, 0);
            shipModelArray = sortFilterList.Do(shipModelArray, filterData, SortingBelongType.None);

            List<long> fleetList = new List<long>();
            int costSum = 0;
            CostOverNum = 0;

            foreach (ShipModel ship in shipModelArray)
            {
                bool isOrganized = false;
                // A ship counts as organized when its FleetId matches that of any ship already in
                // the target fleet.
                for (int i = 0; i < fleet.ShipList.Length; i++)
                {
                    if (fleet.ShipList[i] != null && ship.FleetId == fleet.ShipList[i].FleetId)
                    {
                        isOrganized = true;
                    }
                }

                // Duplicates are compared by UniqueId, looking up each picked Id again in
                // ShipModelList, so two owned copies sharing a UniqueId never both enter the list.
                bool isNotDuplication = true;
                for (int i = 0; i < fleetList.Count; i++)
                {
                    if (ship.UniqueId == SingletonClass<GameModel>.Instance.ShipModelList[fleetList[i]].UniqueId && isNotDuplication)
                    {
                        isNotDuplication = false;
                    }
                }

                // Reads as (belongs to a fleet other than the target's) or (duplicate), so ships
                // in no fleet and ships of the target fleet are both eligible.
                if (ship.FleetId != 0 && !isOrganized || !isNotDuplication)
                {
                    continue;
                }

                // Up to and including the limit: a ship that would bring the total exactly to the
                // limit is accepted.
                if (costSum + ship.Cost <= SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost)
                {
                    // Example with a limit of 100 and costs 40, 50, 30, 10 in sort order: 40 and
                    // 50 are taken (sum 90), 30 is skipped and counted in CostOverNum, and 10 is
                    // taken (sum 100).
                    costSum += ship.Cost;
                    fleetList.Add(ship.Id);
                }
                else
                {
                    // An over-cost ship does not end the loop, so cheaper ships further down the
                    // order can still use the remaining cost.
                    ++CostOverNum;
                }

                // リストが6個になればやめる
                if (fleetList.Count >= 6)
                {
                    break;
                }
            }

            // Can hold fewer than six ids when the filter, the cost limit or duplicates leave too
            // few ships; the preview shows the rest as empty slots.
            return fleetList.ToArray();
        }

        /// <summary>
        /// 指定された条件で乗組員と装備の自動編成を行う
        /// </summary>
        public static void OrganaizationShip(Data data, ref long[] crew, ref long[] parts, ShipModel shipModel)
        {
            // 乗組員にDataのフラグが立っていればCrewを自動編成する
            if ((data.other & (1 << TypeCrew)) != 0)
            {
                // When a flag is clear, the caller's array is left as it was, because each ref
                // argument is only reassigned inside its own check.
                crew = OrganaizationCrew(data, shipModel);
            }

            // 装備にDataのフラグが立っていればPartsを自動編成する
            if ((data.other & (1 << TypeParts)) != 0)
            {
                parts = OrganaizationParts(data, shipModel);
            }
        }

        /// <summary>
        /// 乗組員を編成する
        /// </summary>
        public static long[] OrganaizationCrew(Data data, ShipModel shipModel)
        {
            // Same selection as OrganaizationFleet but without a cost limit or type filter: crew
            // on another ship are skipped, crew of this ship stay eligible, and duplicates by
            // UniqueId are dropped.
            SortFilterCrew sortFilterList = new SortFilterCrew();
            ListFilterData filterData;
            filterData = new ListFilterData();

            CrewModel[] crewModelArray = new CrewModel[SingletonClass<GameModel>.Instance.CrewModelList.Count];


            filterData.ResetFilter();
            filterData.filters[FilterType.Country.GetHashCode()] = data.nation;
            filterData.sortOrder = SortingOrderType.Descending;
            filterData.sortTypeMain = GetSortType(data);

            SingletonClass<GameModel>.Instance.CrewModelList.Values.CopyTo(crewModelArray, 0);
            crewModelArray = sortFilterList.Do(crewModelArray, filterData, SortingBelongType.None);

            List<long> crewList = new List<long>();

            foreach (CrewModel crew in crewModelArray)
            {
                bool isOrganized = false;
                // Crew of this ship are recognised by matching ShipId against the ship's current
                // crew list.
                for (int i = 0; i < shipModel.CrewList.Length; i++)
                {
                    if (shipModel.CrewList[i] != null && crew.ShipId == shipModel.CrewList[i].ShipId)
                    {
                        isOrganized = true;
                    }
                }

                bool isNotDuplication = true;
                for (int i = 0; i < crewList.Count; i++)
                {
                    if (crew.UniqueId == SingletonClass<GameModel>.Instance.CrewModelList[crewList[i]].UniqueId && isNotDuplication)
                    {
                        isNotDuplication = false;
                    }
                }

                if (crew.ShipId != 0 && !isOrganized || !isNotDuplication)
                {
                    continue;
                }

                crewList.Add(crew.Id);

                // リストが6個になればやめる
                if (crewList.Count >= 6)
                {
                    break;
                }
            }

            return crewList.ToArray();
        }

        /// <summary>
        /// 装備を編成する
        /// </summary>
        public static long[] OrganaizationParts(Data data, ShipModel shipModel)
        {
            SortFilterParts sortFilterList = new SortFilterParts();
            ListFilterData filterData;
            filterData = new ListFilterData();

            PartsModel[] partsModelArray = new PartsModel[SingletonClass<GameModel>.Instance.PartsModelList.Count];

            filterData.ResetFilter();
            filterData.filters[FilterType.Country.GetHashCode()] = data.nation;
            filterData.sortOrder = SortingOrderType.Descending;
            filterData.sortTypeMain = GetSortType(data);

            SingletonClass<GameModel>.Instance.PartsModelList.Values.CopyTo(partsModelArray, 0);
            partsModelArray = sortFilterList.Do(partsModelArray, filterData, SortingBelongType.None);

            List<long> partsList = new List<long>();

            foreach (PartsModel parts in partsModelArray)
            {
                bool isOrganized = false;
                for (int i = 0; i < shipModel.PartsList.Length; i++)
                {
                    if (shipModel.PartsList[i] != null && parts.ShipId == shipModel.PartsList[i].ShipId)
                    {
                        isOrganized = true;
                    }
                }

                bool isNotDuplication = true;

                // The allowed parts types come from the ship type master entry for
                // FleetModelManager.CurrentShip, not from the shipModel argument.
                int[] shipTypeArray = SingletonClass<GameModel>.Instance.MasterModel.ShipTypeMasterModelList[SingletonClass<FleetModelManager>.Instance.CurrentShip.Type].EquipPartsType;

                // Here isNotDuplication is cleared when the parts type is not one the ship type
                // can equip, which skips that part.
                if(!shipTypeArray.Any(id => id == parts.Type))
                {
                    isNotDuplication = false;
                }

                if (parts.ShipId != 0 && !isOrganized || !isNotDuplication)
                {
                    continue;
                }

                partsList.Add(parts.Id);

                // リストが6個になればやめる
                if (partsList.Count >= 6)
                {
                    break;
                }
            }

            return partsList.ToArray();
        }

        /// <summary>
        /// 指定された方針からソートタイプを返す
        /// </summary>
        private static SortType GetSortType(Data data)
        {
            switch (data.policy)
            {
                case Policy.TotalPower:
                    return SortType.Capability;
                case Policy.FirePower:
                    return SortType.Attack;
                case Policy.Durability:
                    return SortType.Durability;
            }

            // Reached only for a Policy value outside the three named ones.
            return SortType.Attack;
        }    
    }
}
