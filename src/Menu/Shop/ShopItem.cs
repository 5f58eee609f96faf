/*
 * Drives one shop list entry. Init fills the view for an item priced in an in-game currency,
 * InitAsStoreProduct fills it for an ingot store product, and SetObserver hooks up the purchase
 * button. When an end time is set, both inits start a check that runs about once per second. Once
 * the end time has passed, that check marks the entry time-limited, disables the button and stops
 * itself. The purchase state in isPurchase is shared by that check and the click handler, and it
 * decides whether a click calls back or shows a warning.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;


namespace Marine.Menu.Shop
{
    public class ShopItem : MonoBehaviour
    {
        /// <summary>
        /// ビュー.
        /// </summary>
        [SerializeField]
        private ShopItemView view;

        /// <summary>
        /// 購入可能化否かのフラグ.
        /// </summary>
        private PurchaseType isPurchase;

        /// <summary>
        /// Subscription of the end-time check; set back to null after disposal so it is never
        /// disposed twice.
        /// </summary>
        private IDisposable updateDispose;

        /// <summary>
        /// 初期化
        /// </summary>
        public void Init(ShopItemModel.ShopItemData data)
        {
            // アイコン画像をロード
            SingletonClass<ShopModel>.Instance.LoadItemIcon(data.Id, this.gameObject, sp => {
                // The sprite arrives by callback, possibly after this object is destroyed, so the
                // view is checked first.
                if(view != null)
                {
                    view.IconImage.sprite = sp;
                }
            });

			// 商品名
			this.view.ItemName.text = data.Name;

			// 購入数表示
			this.view.SetPurchaseCount(data.IsLimit, data.Stock);

            // 購入可能化否かのフラグをセット
            // 限定商品で在庫が無ければ売り切れ、それ以外は購入可能.
            this.isPurchase = (data.IsLimit && (data.Stock < 1)) ? PurchaseType.SoldOut: PurchaseType.True;

            // 値段
            this.view.Price.text = string.Format(TextManager.Get(VELBEVEX.Text.Shop.ShopItemPrice), data.Cost);

            // アイコン
            var icon = SingletonClass<ItemManager>.Instance.GetItemModel(this.GetImportantItem(data.CostType)).Icon;
            // GetImportantItem maps the cost type to the item whose icon stands for that currency,
            // and the view gets both the icon and the type.
            this.view.SetCostType(icon, data.CostType);

            // 残り時間
            this.view.SetTimeLimit(data.EndTime);

            // リアルタイムでアイテムの残り時間を算出し表示する. 1秒単位で更新.（毎フレーム更新不要のため軽減）
            if (data.EndTime != 0)
            {
                // ThrottleFirst lets through the first Update in each one-second window, so the
                // end time is checked about once a second rather than every frame.
                this.updateDispose = this.UpdateAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1))
                .Subscribe(__ => 
                {
                    // The comparison is strict: an item with EndTime 1000 stays buyable at 1000
                    // and expires on the first check that reads 1001 or later.
                    if(SingletonClass<TimeManager>.Instance.GetCurrentTime() > data.EndTime)
                    {
                        this.isPurchase = PurchaseType.TimeLimit;
                        this.view.PurchaseButton.Enable = false;
                        this.view.SetTimeLimit(0);
                        // The handler disposes its own subscription. updateDispose is already
                        // assigned here because Subscribe returns before any later Update frame
                        // can run this code.
                        if(this.updateDispose != null)
                        {
                            this.updateDispose.Dispose();
                            this.updateDispose = null;
                        }
                    }
                    else
                    {
                        this.view.SetTimeLimit(data.EndTime);
                    }
                });
            }

            this.view.SetSale(data.IsSale);
        }

        public void InitAsStoreProduct(ShopItemModel.ShopItemData data)
        {
            // アイコン画像をロード
            SingletonClass<ShopModel>.Instance.LoadIngotIcon(data.Id, sp => {
                if(view != null) view.IconImage.sprite = sp;
            });

            // 商品名
            this.view.ItemName.text = data.Description;

            // 購入数表示
            this.view.SetPurchaseCount(data.IsLimit, data.Stock);

            // Drops a check left by an earlier init on this entry, so only one end-time check runs
            // at a time.
            if(this.updateDispose != null)
            {
                this.updateDispose.Dispose();
                this.updateDispose = null;
            }

			// 残り時間
            this.view.SetTimeLimit(0);
			// Same end-time check as in Init: once the end time has passed, the entry turns
			// time-limited, the button is disabled and the check stops itself.
			if (data.EndTime != 0)
			{
				this.updateDispose = this.UpdateAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1))
				.Subscribe(__ =>
				{
                    if(SingletonClass<TimeManager>.Instance.GetCurrentTime() > data.EndTime)
                    {
					    this.isPurchase = PurchaseType.TimeLimit;
					    this.view.PurchaseButton.Enable = false;
						this.view.SetTimeLimit(0);
						if (this.updateDispose != null)
						{
							this.updateDispose.Dispose();
							this.updateDispose = null;
						}
					}
					else
					{
						this.view.SetTimeLimit(data.EndTime);
					}
				});
			}

            // 値段
            this.view.Price.text = string.Format(TextManager.Get(VELBEVEX.Text.Shop.ShopIngotPrice), data.Cost);
            // Store product prices use a fixed yellow (RGB 1, 0.86, 0) instead of the label's
            // default color.
            this.view.Price.color = new Color(1.0f, 0.86f, 0.0f);

            // アイコンを非表示
            this.view.SetCostTypeNone();

            // 説明文
            this.view.SetDescription(string.Format(TextManager.Get(VELBEVEX.Text.Shop.ShopIngotName), data.Ingot));

            this.view.SetSale(data.IsSale);
        }

        public void SetObserver(Action callback)
        {
            // ボタンにオブザーバーを登録
            this.view.PurchaseButton.OnClickAsObservable().Subscribe(c =>
            {
                // The state is read at click time, so an end time that passes after setup changes
                // the outcome; other PurchaseType values do nothing.
                switch (this.isPurchase)
                {
                    case PurchaseType.True:
                        callback();
                        break;
                        // 購入不可
                    case PurchaseType.SoldOut:
                        PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Shop.SoldOut));
                        break;
                    case PurchaseType.TimeLimit:
                        PopupWindowManager.Warning(TextManager.Get(VELBEVEX.Text.Shop.TimeLimit));
                        break;
                }
            });
		}

		/// <summary>
		/// CostType(通貨の種類)から、ImportantItemを作る。
		/// </summary>
		/// <param name="type">通貨の種類.</param>
		private ImportantItem GetImportantItem(CostType type)
		{
			// For example, ChargeIngot gives IngotPay, while any cost type not listed here falls
			// back to IngotFree.
			switch (type)
			{
                case CostType.AllIngot:
                    return ImportantItem.IngotTotal;
                case CostType.ChargeIngot:
                    return ImportantItem.IngotPay;
				case CostType.ExchangePoint:
					return ImportantItem.CurrencyExchange;
				default:
					return ImportantItem.IngotFree;
			}
		}
    }
}
