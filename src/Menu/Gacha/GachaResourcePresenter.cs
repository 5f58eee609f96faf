/*
 * Shows the player's balance of the currency a gacha costs. SetData picks a resource area on
 * GachaResourceView by gacha type and passes it counts read from ItemManager. Each array must have
 * at least as many entries as the chosen area has texts: two for ingots, one for points, three for
 * tickets.
 */
using UnityEngine;

namespace Marine.Menu.Gacha
{
    public class GachaResourcePresenter : MonoBehaviour
    {

        [SerializeField] GachaResourceView view;

        public void SetData(GachaDataModel model)
        {
            // Point and Ticket have their own areas; every other type, listed here or not, shows
            // ingots.
            switch (model.Type)
            {
                case GachaType.Rare:
                case GachaType.Event:
                case GachaType.EventTicket:
                case GachaType.Beginner:
                case GachaType.Stepup:
                case GachaType.Box:
                case GachaType.Tutorial:
                default:
                    view.SetType(GachaResourceView.ResourceType.Ingot);
                    view.SetItemNum(GetIngot());
                    break;
                case GachaType.Point:
                    view.SetType(GachaResourceView.ResourceType.Point);
                    view.SetItemNum(GetPoint());
                    break;
                case GachaType.Ticket:
                    view.SetType(GachaResourceView.ResourceType.Ticket);
                    view.SetItemNum(GetTicket());
                    break;
            }
        }

        /// <summary>
        /// Element 0 is the paid ingot count and element 1 the free count.
        /// </summary>
        public int[] GetIngot()
        {
            var retInt = new int[2];
            retInt[0] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotPay);
            retInt[1] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotFree);
            return retInt;
        }

        public int[] GetPoint()
        {
            var retInt = new int[1];
            retInt[0] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyFriend);
            return retInt;
        }

        /// <summary>
        /// Bronze, silver and gold ticket counts, in that order.
        /// </summary>
        public int[] GetTicket()
        {
            var retInt = new int[3];
            retInt[0] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.GachaTicketBronze);
            retInt[1] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.GachaTicketSilver);
            retInt[2] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.GachaTicketGold);
            return retInt;
        }

        /// <summary>
        /// Bronze and silver event ticket counts, in that order.
        /// </summary>
        public int[] GetEventTicket()
        {
            var retInt = new int[2];
            retInt[0] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.GachaTicketBronzeEvent);
            retInt[1] = SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.GachaTicketSilverEvent);
            return retInt;
        }
    }
}
