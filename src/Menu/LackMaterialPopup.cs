/*
 * Shows which required materials the player is short of and offers a route to a shop to buy them.
 * Setup keeps only the items whose required quantity exceeds the amount held in ItemManager and
 * passes them to one MaterialBoard instance. The shop button picks a shop with GetShopId and opens
 * its item list. The callback passed to that list filters the shortages again against current
 * holdings, then either calls onClosed or refreshes the same board.
 */
using VELBEVEX;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class LackMaterialPopup : PopupPresenterBase
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button shopButton;
        [SerializeField] private RectTransform materialBoardHolderTr;
        [SerializeField] private MaterialBoard materialBoardPrefab;
        
        public void Setup(List<ItemModel> requiredItemModelList, System.Action onClosed)
        {
            // Keeps an entry only while the requirement exceeds stock: needing 5 while holding 3
            // keeps it, and holding 5 or more drops it.
            requiredItemModelList = requiredItemModelList.FindAll(x => x.Quantity > SingletonClass<ItemManager>.Instance.GetItemModel(x.Type, x.Id).Quantity).ToList();

            // The board is created once per Setup and reused by the shop callback, which calls
            // Setup on it again instead of creating another.
            MaterialBoard ins = Instantiate(materialBoardPrefab,materialBoardHolderTr,false);
            ins.Setup(requiredItemModelList);
            
            closeButton.OnClickAsObservableWithFrame(30).Subscribe(_ => { onClosed(); });
            shopButton.OnClickAsObservableWithFrame(30).Subscribe(_ =>
            {
                var shopId = GetShopId(requiredItemModelList);
                ShopPopupManager.ShowItemListPopup(shopId, () =>
                {
                    // This reassigns the captured list, so a later shop click picks its shop from
                    // the narrowed list only.
                    requiredItemModelList = requiredItemModelList.FindAll(x => x.Quantity > SingletonClass<ItemManager>.Instance.GetItemModel(x.Type, x.Id).Quantity).ToList();
                    if (requiredItemModelList.Count == 0)
                    {
                        onClosed();    
                    }
                    else
                    {
                        ins.Setup(requiredItemModelList);
                        // Even when items remain in the list, the board's own IsShort check can
                        // report that nothing is short, and then the popup also closes.
                        if (!ins.IsShort)
                        {
                            onClosed();   
                        }
                    }
                }, null);
            });
        }

        /// <summary>
        /// Starts at 0, so an empty list returns 0. Each item overwrites the result, and the loop
        /// stops at the first item mapped to the base shop. Otherwise the last item decides. For
        /// example, [other item, iron] sets the second shop first, then the base shop on iron and
        /// stops, so the base shop id is returned.
        /// </summary>
        public int GetShopId(List<ItemModel> requiredItemModelList)
        {
            int shopId = 0;
            foreach (var item in requiredItemModelList)
            {
                switch ((ItemManager.GetImpotantItemId(item)))
                {
                    case ImportantItem.ResourceIron:
                    case ImportantItem.ResourceWood:
                    case ImportantItem.ResourceGom:
                    case ImportantItem.ResourceRation:
                    case ImportantItem.CurrencyMoney:
                        shopId = SingletonClass<GameModel>.Instance.MasterModel.BaseShopId;
                        break;
                    default:
                        shopId = SingletonClass<GameModel>.Instance.MasterModel.SoenShopId;
                        break;
                }
                if (shopId == SingletonClass<GameModel>.Instance.MasterModel.BaseShopId)
                {
                    break;
                }
            }
            return shopId;
        }
    }
}
