/*
 * Describes one gacha package: how many ships it gives, what it costs and any limit on draws. It
 * is built either from server PackageData or from an index for locally generated entries. Its cost
 * checks read current balances from the shared ItemManager, so they reflect whatever was last
 * registered there.
 */
using static VELBEVEX.Network.CommonGacha;

namespace Marine.Menu.Gacha
{
    public class GachaPackageModel
    {
        public GachaPackageModel(int index)
        {
            // Index 0 gives Id 1, Name "Gacha0" and Priority 0, and CostType is cast straight from
            // Id.
            Id = index + 1;
            Name = "Gacha" + index;
            GetShipQuantity = 10;
            CostType = (GachaCostType)Id;
            CostQuantity = 100;
            CostTicketId = 1;
            LimitType = GachaLimitType.None;
            LimitCount = 1;
            Priority = index;
            BadgeType = GachaBadgeType.None;
        }

        public GachaPackageModel(PackageData data)
        {
            SetData(data);
        }

        public int Id { get; private set; }

        public string Name { get; private set; }

        public int GetShipQuantity { get; private set; }

        public GachaCostType CostType { get; private set; }

        public int CostQuantity { get; private set; }

        public int CostTicketId { get; private set; }

        public GachaLimitType LimitType { get; private set; }

        public int LimitCount { get; private set; }

        public int Priority { get; private set; }

        public GachaBadgeType BadgeType { get; private set; }

        public bool IsLimited
        {
            // True only when a limit type is set and no draws remain (LimitCount 0 or below). A
            // None limit is never limited, whatever the count.
            get { return (LimitType != GachaLimitType.None) && (LimitCount <= 0); }
        }

        public void SetData(PackageData data)
        {
            Id = data.Id;
            Name = data.Name;
            GetShipQuantity = data.GetShipQuantity;
            CostType = (GachaCostType) data.CostType;
            CostQuantity = data.CostQuantity;
            CostTicketId = data.CostTicketId;
            // Zero maps to None explicitly, and any other value is cast without a range check.
            if (data.LimitType == 0)
            {
                LimitType = GachaLimitType.None;
            }
            else
            {
                LimitType = (GachaLimitType) data.LimitType;
            }

            LimitCount = data.LimitCount;
            Priority = data.Priority;
            BadgeType = (GachaBadgeType) data.BadgeId;
        }


        /// <summary>
        /// Picks the balance that matches CostType and compares it with CostQuantity. An unlisted
        /// cost type leaves holding at 0, so it passes only when CostQuantity is 0 or less. For
        /// example, a ticket cost of 1 with two of ticket CostTicketId held gives true.
        /// </summary>
        public bool IsGahcaOk()
        {
            int holding = 0;
            switch (CostType)
            {
                case GachaCostType.TotalIngot:
                    holding = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal).Quantity;
                    break;
                case GachaCostType.PayIngotOnly:
                    holding = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotPay).Quantity;
                    break;
                case GachaCostType.Point:
                    holding = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyFriend).Quantity;
                    break;
                case GachaCostType.Ticket:
                    holding = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.GachaTicket, CostTicketId).Quantity;
                    break;
                default:
                    break;
            }
            return holding >= CostQuantity;
        }

        /// <summary>
        /// Uses the same mapping as IsGahcaOk but returns the item model itself, or null for an
        /// unlisted cost type.
        /// </summary>
        public ItemModel GetMaterial()
        {
            ItemModel model = null;
            switch (CostType)
            {
                case GachaCostType.TotalIngot:
                    model = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotTotal);
                    break;
                case GachaCostType.PayIngotOnly:
                    model = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.IngotPay);
                    break;
                case GachaCostType.Point:
                    model = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyFriend);
                    break;
                case GachaCostType.Ticket:
                    model = SingletonClass<ItemManager>.Instance.GetItemModel(ItemType.GachaTicket, CostTicketId);
                    break;
                default:
                    break;
            }

            return model;
        }


        public string GetGachaName()
        {
            string name = Name;
            // For a limited package, Name is used as a format string with LimitCount as {0}. For
            // example, "Draw {0}" with 3 gives "Draw 3"; unlimited names come back unformatted.
            if (LimitType != GachaLimitType.None)
            {
                name = string.Format(Name, LimitCount);
            }
            
            return name;
        }

    }
}
