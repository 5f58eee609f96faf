/*
 * Parts sorter for SortFilterBase: filters parts by country, category and rarity bits, orders them
 * by rarity, master ID, get time, type, durability, attack or capability, and can group them by
 * IsBelong at the end. Each comparison returns a plain difference, so a positive result puts x
 * after y.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Marine
{
    public class SortFilterParts : SortFilterBase<PartsModel>
    {
        protected override int GetItemFilterNation(PartsModel item)
        {
            return MakeFilterBit(item.CountryId);
        }

        protected override int GetItemFilterType(PartsModel item)
        {
            // Category supplies the type filter bit, while the PartsType sort below compares the
            // separate Type field.
            return MakeFilterBit(item.Category);
        }

        protected override int GetItemFilterRarity(PartsModel item)
        {
            return MakeFilterBit(item.Rarity);
        }

        protected override bool IsIgnore(PartsModel item)
        {
            return FilterIgnore(item.Id);
        }

        protected override List<PartsModel> SortBelong(List<PartsModel> list, SortingBelongType type)
        {
            switch (type)
            {
                case SortingBelongType.Ascending:
                    // false sorts before true and OrderBy keeps the earlier order within each
                    // group, so Ascending lists parts with IsBelong true first and Descending
                    // lists them last.
                    return list.OrderBy(x => !x.IsBelong).ToList();
                case SortingBelongType.Descending:
                    return list.OrderBy(x => x.IsBelong).ToList();
                default:
                    return list;
            }
        }

        protected override System.Comparison<PartsModel> GetSortFunction(SortType type)
        {
            switch (type)
            {
                case SortType.Rarity:
                    return SortFunctionRarity;
                case SortType.ID:
                    return SortFunctionMasterId;
                case SortType.GetTime:
                    return SortFunctionGetTime;
                case SortType.PartsType:
                    return SortFunctionPartsType;
                case SortType.Durability:
                    return SortFunctionDurability;
                case SortType.Attack:
                    return SortFunctionAttack;
                case SortType.Capability:
                    return SortFunctionCapability;
                default:
                    // Unmapped types, including Belong, which the base requests for every sub key,
                    // log a message and fall back to rarity, so parts sharing a main value are
                    // then ordered by rarity.
                    Debug.Log(type.ToString() + " is not implement.");
                    return SortFunctionRarity;
            }
        }

        public static int SortFunctionMasterId(PartsModel x, PartsModel y)
        {
            return x.MasterId - y.MasterId;
        }

        public static int SortFunctionRarity(PartsModel x, PartsModel y)
        {
            return x.Rarity - y.Rarity;
        }

        public static int SortFunctionGetTime(PartsModel x, PartsModel y)
        {
            return (int)(x.GetTime - y.GetTime);
        }

        public static int SortFunctionPower(PartsModel x, PartsModel y)
        {
            return x.Capability - y.Capability;
        }

        public static int SortFunctionAttack(PartsModel x, PartsModel y)
        {
            // Attack is the larger of FirePower and Torpedo from the part's Status.
            var xAtk = (x.Status.FirePower > x.Status.Torpedo) ? x.Status.FirePower : x.Status.Torpedo;
            var yAtk = (y.Status.FirePower > y.Status.Torpedo) ? y.Status.FirePower : y.Status.Torpedo;
            return xAtk - yAtk;
        }

        public static int SortFunctionDurability(PartsModel x, PartsModel y)
        {
            // Hp plus half of Armor, truncated: Hp 20 with Armor 7 gives 20 + 3 = 23.
            int xDurability = x.Status.Hp + (int)((float)x.Status.Armor * DurabilityRate);
            int yDurability = y.Status.Hp + (int)((float)y.Status.Armor * DurabilityRate);
            return xDurability - yDurability;
        }

        public static int SortFunctionCapability(PartsModel x, PartsModel y)
        {
            return x.Capability - y.Capability;
        }
        public static int SortFunctionPartsType(PartsModel x, PartsModel y)
        {
            return x.Type - y.Type;
        }
    }
}
