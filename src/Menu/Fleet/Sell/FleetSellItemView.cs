/*
 * Fills one item row on a sell screen with the item's name, its icon and a before/after pair of
 * quantities. SetPrewView shows what selling would bring, capped at a limit. SetResult compares a
 * count the caller saved before selling with the current quantity.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Sell
{
	public class FleetSellItemView : MonoBehaviour
    {

		//素材アイテムアイコン
		[SerializeField] private Image iconImage;
		//アイテム名
		[SerializeField] private Text itenName;
        [SerializeField] private Text before;
        [SerializeField] private Text after;

        public void SetPrewView (ImportantItem item,int ownNum,int limit)
        
        {
            var model = SingletonClass<ItemManager>.Instance.GetItemModel (item);

            itenName.text = model.Name;

            before.text =  string.Format("{0}", SingletonClass<ItemManager>.Instance.GetItemQuantity(item)) ;

			// The preview adds the incoming amount to what is held and caps it at limit. For
			// example, holding 90 and gaining 30 with a limit of 100 shows 100.
			int moreGet = ownNum + SingletonClass<ItemManager>.Instance.GetItemQuantity(item);
			if (moreGet > limit) {
				moreGet = limit;
			}

			after.text = string.Format("{0}", moreGet) ;
			after.color = MenuConfig.HighColor;

			// The icon sprite is assigned in a callback once LoadIcon provides it.
			model.LoadIcon(gameObject, (sp)=>
       			{
					iconImage.sprite = sp;
        			}) ;
        }

        public void SetResult (ImportantItem item,int beforeNum)
        {
            var model = SingletonClass<ItemManager>.Instance.GetItemModel (item);

            itenName.text = model.Name;

            // The caller supplies the before count, while the after count is the quantity read
            // now.
            before.text =  string.Format("{0}",beforeNum) ;

            after.text =  string.Format("{0}", SingletonClass<ItemManager>.Instance.GetItemQuantity(item)) ;
			after.color = MenuConfig.HighColor;

        model.LoadIcon(gameObject, (sp)=>
       {
		iconImage.sprite = sp;
        });

        }

    }


    
    }
