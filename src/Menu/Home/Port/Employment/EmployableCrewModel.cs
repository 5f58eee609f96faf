/*
 * Wraps master crew data with the hiring terms of one listing: its slot id, its currency price,
 * and the ration item and count it costs. The affordability checks fetch the player's holdings
 * from the ItemManager singleton each time they run and compare them against these fixed terms, so
 * the results follow later inventory changes.
 */
using static VELBEVEX.Network.Common;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmployableCrewModel : CrewMasterModel
    {
        public EmployableCrewModel(CrewMasterData data, int slotId, int currency, ItemModel ration) : base(data)
        {
            SlotId = slotId;
            Currency = currency;
            Ration = ration;
        }

        public int SlotId { get; private set; }

        public int Currency { get; private set; }

        public ItemModel Ration { get; private set; }

        public ItemModel GetOwnedCurrencyToEmploy()
        {
            return SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney);
        }

        public ItemModel GetOwnedRationToEmploy()
        {
            // Looks up the held item by the ration's type and id; the ration's own Quantity is the
            // price, not what the player holds.
            return SingletonClass<ItemManager>.Instance.GetItemModel(Ration.Type, Ration.Id);
        }

        public int GetRequiredCurrencyQuantityToEmploy()
        {
            return Currency;
        }

        public int GetRequiredRationQuantityToEmploy()
        {
            return Ration.Quantity;
        }

        public bool HasEnoughCurrencyToEmploy()
        {
            return GetOwnedCurrencyToEmploy().Quantity >= GetRequiredCurrencyQuantityToEmploy();
        }

        public bool HasEnoughRationToEmploy()
        {
            return GetOwnedRationToEmploy().Quantity >= GetRequiredRationQuantityToEmploy();
        }

        public bool HasEnoughItemToEmploy()
        {
            // Both checks must pass, and the ration lookup is skipped when currency already falls
            // short.
            return HasEnoughCurrencyToEmploy() && HasEnoughRationToEmploy();
        }
    }
}
