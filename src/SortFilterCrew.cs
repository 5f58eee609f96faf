/*
 * Crew sorter for SortFilterBase: filters crew by country, position and rarity bits, orders them
 * by one of several stat comparisons, and can finally group them by IsBelong. Each comparison
 * returns the difference of the two values, so a positive result places x after y in ascending
 * order.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Marine
{
    public class SortFilterCrew : SortFilterBase<CrewModel>
    {

        protected override int GetItemFilterNation(CrewModel item)
        {
            return MakeFilterBit(item.CountryId);
        }

        protected override int GetItemFilterType(CrewModel item)
        {
            // Position, not a category, supplies the type filter bit for crew.
            return MakeFilterBit(item.PositionId);
        }

        protected override int GetItemFilterRarity(CrewModel item)
        {
            return MakeFilterBit(item.Rarity);
        }

        protected override bool IsIgnore(CrewModel item)
        {
            return FilterIgnore(item.Id);
        }

        protected override List<CrewModel> SortBelong(List<CrewModel> list, SortingBelongType type)
        {
            switch (type)
            {
                case SortingBelongType.Ascending:
                    // OrderBy sorts false before true and keeps the earlier order within each
                    // group, so Ascending puts crew with IsBelong true first and Descending puts
                    // them last; other types return the list unchanged.
                    return list.OrderBy(x => !x.IsBelong).ToList();
                case SortingBelongType.Descending:
                    return list.OrderBy(x => x.IsBelong).ToList();
                default:
                    return list;
            }
        }
        protected override System.Comparison<CrewModel> GetSortFunction(SortType type)
        {
            switch (type)
            {
                case SortType.Rarity:
                    return SortFunctionRarity;
                case SortType.ID:
                    return SortFunctionMasterId;
                case SortType.GetTime:
                    return SortFunctionGetTime;
                case SortType.CrewPosition:
                    return SortFunctionCrewPosition;
                case SortType.Durability:
                    return SortFunctionDurability;
                case SortType.Attack:
                    return SortFunctionAttack;
                case SortType.Capability:
                    return SortFunctionCapability;
                default:
                    // Unmapped types, including the Belong type the base always requests for its
                    // sub key, log a message and fall back to master ID order.
                    Debug.Log(type.ToString() + " is not implement.");
                    return SortFunctionMasterId;
            }
        }

        public static int SortFunctionMasterId(CrewModel x, CrewModel y)
        {
            return x.MasterId - y.MasterId;
        }

        public static int SortFunctionRarity(CrewModel x, CrewModel y)
        {
            return x.Rarity - y.Rarity;
        }

        public static int SortFunctionGetTime(CrewModel x, CrewModel y)
        {
            return (int)(x.GetTime - y.GetTime);
        }

        public static int SortFunctionAttack(CrewModel x, CrewModel y)
        {
            // Attack is the larger of FirePower and Torpedo: FirePower 40 and Torpedo 55 compare
            // as 55.
            var xAtk = (x.Status.FirePower > x.Status.Torpedo) ? x.Status.FirePower : x.Status.Torpedo;
            var yAtk = (y.Status.FirePower > y.Status.Torpedo) ? y.Status.FirePower : y.Status.Torpedo;
            return xAtk - yAtk;
        }

        public static int SortFunctionDurability(CrewModel x, CrewModel y)
        {
            // Armor counts at half weight and is truncated: Hp 100 with Armor 35 gives 100 + 17 =
            // 117.
            int xDurability = x.Status.Hp + (int)((float)x.Status.Armor * DurabilityRate);
            int yDurability = y.Status.Hp + (int)((float)y.Status.Armor * DurabilityRate);
            return xDurability - yDurability;
        }

        public static int SortFunctionCapability(CrewModel x, CrewModel y)
        {
            return x.Capability - y.Capability;
        }
        public static int SortFunctionCrewPosition(CrewModel x, CrewModel y)
        {
            return x.PositionId - y.PositionId;
        }
    }
}
