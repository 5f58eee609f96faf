/*
 * Ship sorter for SortFilterBase: filters ships by country, category and rarity bits, sorts them
 * by level, rarity, ID, cost, get time, overlimit, category, belong order, durability, attack or
 * capability, and can finally group ships by IsBelongFleet. Unlike the crew and parts sorters it
 * maps SortType.Belong, so the base's sub key is a real belong comparison here.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Marine
{
    public class SortFilterShip : SortFilterBase<ShipModel>
    {
        protected override int GetItemFilterNation(ShipModel item)
        {
            return MakeFilterBit(item.CountryId);
        }

        protected override int GetItemFilterType(ShipModel item)
        {
            return MakeFilterBit(item.Category);
        }

        protected override int GetItemFilterRarity(ShipModel item)
        {
            return MakeFilterBit(item.Rarity);
        }

        protected override bool IsIgnore(ShipModel item)
        {
            return FilterIgnore(item.Id);
        }

        protected override List<ShipModel> SortBelong(List<ShipModel> list, SortingBelongType type)
        {
            switch (type)
            {
                case SortingBelongType.Ascending:
                    // false sorts before true and OrderBy keeps the earlier order within each
                    // group, so Ascending lists ships with IsBelongFleet true first and Descending
                    // lists them last; other types leave the list as is.
                    return list.OrderBy(x => !x.IsBelongFleet).ToList();
                case SortingBelongType.Descending:
                    return list.OrderBy(x => x.IsBelongFleet).ToList();
                default:
                    return list;
            }
        }
        protected override System.Comparison<ShipModel> GetSortFunction(SortType type)
        {
            switch (type)
            {
                case SortType.Level:
                    return SortFunctionLevel;
                case SortType.Rarity:
                    return SortFunctionRarity;
                case SortType.ID:
                    return SortFunctionMasterId;
                case SortType.Cost:
                    return SortFunctionCost;
                case SortType.GetTime:
                    return SortFunctionGetTime;
                case SortType.OverLimit:
                    return SortFunctionOverlimit;
                case SortType.ShipCategory:
                    return SortFunctionCategory;
                case SortType.Belong:
                    // Serves as the sub key for every ship sort, since the base always asks for
                    // Belong as the second comparison.
                    return SortFunctionBelong;
                case SortType.Durability:
                    return SortFunctionDurability;
                case SortType.Attack:
                    return SortFunctionAttack;
                case SortType.Capability:
                    return SortFunctionCapability;
                default:
                    Debug.Log(type.ToString() + " is not implement.");
                    // Unmapped types log a message and sort by level.
                    return SortFunctionLevel;
            }
        }

        public static int SortFunctionMasterId(ShipModel x, ShipModel y)
        {
            return x.MasterId - y.MasterId;
        }

        public static int SortFunctionLevel(ShipModel x, ShipModel y)
        {
            return x.Level - y.Level;
        }

        public static int SortFunctionRarity(ShipModel x, ShipModel y)
        {
            return x.Rarity - y.Rarity;
        }

        public static int SortFunctionCost(ShipModel x, ShipModel y)
        {
            return x.Cost - y.Cost;
        }

        public static int SortFunctionGetTime(ShipModel x, ShipModel y)
        {
            // Get times are subtracted and the result cast to int.
            return (int)(x.GetTime - y.GetTime);
        }

        public static int SortFunctionOverlimit(ShipModel x, ShipModel y)
        {
            return x.Overlimit - y.Overlimit;
        }

        public static int SortFunctionCategory(ShipModel x, ShipModel y)
        {
            return x.Category - y.Category;
        }

        public static int SortFunctionBelong(ShipModel x, ShipModel y)
        {
            // Smaller GetBelongSortOrder values come first, and this sub key stays ascending even
            // in descending sorts.
            return x.GetBelongSortOrder() - y.GetBelongSortOrder();
        }

        public static int SortFunctionAttack(ShipModel x, ShipModel y)
        {
            // Attack reads SumStatus, while durability below reads Status; the larger of FirePower
            // and Torpedo is compared, so 30 and 48 count as 48.
            var xAtk = (x.SumStatus.FirePower > x.SumStatus.Torpedo) ? x.SumStatus.FirePower : x.SumStatus.Torpedo;
            var yAtk = (y.SumStatus.FirePower > y.SumStatus.Torpedo) ? y.SumStatus.FirePower : y.SumStatus.Torpedo;
            return xAtk - yAtk;
        }

        public static int SortFunctionDurability(ShipModel x, ShipModel y)
        {
            // Hp plus half of Armor truncated toward zero: Hp 300 with Armor 51 gives 300 + 25 =
            // 325.
            int xDurability = x.Status.Hp + (int)((float)x.Status.Armor * DurabilityRate);
            int yDurability = y.Status.Hp + (int)((float)y.Status.Armor * DurabilityRate);
            return xDurability - yDurability;
        }

        public static int SortFunctionCapability(ShipModel x, ShipModel y)
        {
            // Capability for ships compares TotalCapability.
            return x.TotalCapability - y.TotalCapability;
        }
    }
}
