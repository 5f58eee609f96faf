/*
 * Fetches one shop's item list from the server and runs purchases, keeping the results for the
 * shop screens. Load picks a request by shop id. Id 1 asks for the paid product list, id 2 sends
 * nothing and calls neither callback, and any other id asks for that shop's item list. Each
 * response rebuilds shopItemList and refreshes the player's currency through PlayerData, whose
 * constructors also push the balances into the ItemManager singleton. PurchaseItem expects a prior
 * successful Load, because it looks up the bought entry in shopItemList and updates it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;
using static VELBEVEX.Network.Common;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Shop
{
	/// <summary>
	/// ショップの商品情報と購入処理を扱う
	/// </summary>
	public class ShopItemModel
	{
		/// <summary>
		/// プレイヤーデータ
		/// </summary>
		private PlayerData playerInfo = default;

		/// <summary>
		/// プレイヤーデータ
		/// </summary>
		public PlayerData PlayerInfo { get { return playerInfo; } }

		/// <summary>
		/// ショップ名
		/// </summary>
		private string shopName = string.Empty;

		/// <summary>
		/// ショップ名
		/// </summary>
		public string ShopName { get { return shopName; } }

		/// <summary>
		/// ショップタイプ 
		/// <see cref="ShopType"/>
		/// </summary>
		private ShopType shopType = default;

		/// <summary>
		/// ショップタイプ 
		/// <see cref="ShopType"/>
		/// </summary>
		public ShopType ShopType { get { return shopType; } }

		/// <summary>
		/// ショップ商品データリスト
		/// </summary>
		private List<ShopItemData> shopItemList = new List<ShopItemData>();

		/// <summary>
		/// ショップ商品データリスト
		/// </summary>
		public List<ShopItemData> ShopItemList { get { return shopItemList; } }

		#region 購入後に使われるデータ
		/// <summary>
		/// 贈答かどうか
		/// </summary>
		private bool isPresent = default;

		/// <summary>
		/// 贈答かどうか
		/// </summary>
		public bool IsPresent { get { return isPresent; } }

		/// <summary>
		/// 購入したアイテムのリスト
		/// </summary>
		private List<ItemModel> buyItemList = new List<ItemModel>();

		/// <summary>
		/// 購入したアイテムのリスト
		/// </summary>
		public List<ItemModel> BuyItemList { get { return buyItemList; } }
		#endregion

		/// <summary>
		/// データを読み込む
		///	shopIdが1は課金ショップ
		///	shopIdが2は何も読み込まない
		/// </summary>
		/// <param name="shopId">ショップの種類</param>
		/// <param name="completeEvent">ショップ情報取得時に行うイベント</param>
		/// <param name="errorEvent">エラー発生時に行うイベント</param>
		public void Load(int shopId, Action completeEvent, Action<NetworkException> errorEvent)
		{
			// 課金ショップ
			if (shopId == 1)
			{
				// The paid product list returns real-money products, so its entries go through the
				// ProductData constructor of ShopItemData rather than the item-list one.
				var request = new PurchaseProductList();
				request.OnRequestAsObservable()
				.Subscribe(response =>
				{
					// Fields are read from request.ResponseData, not from the value the observable
					// emits.
					var respose = request.ResponseData;
					// Building PlayerData also registers the ingot quantities in ItemManager, so
					// GetPossessionCost sees the new balance from here on.
					playerInfo = new PlayerData(respose.Player);
					shopName = "インゴット購入";
					shopType = ShopType.Store;
					// Copies the current purchase total and the age-based purchase ceiling from
					// this response into the ShopModel singleton.
					SingletonClass<ShopModel>.Instance.UpdatePurchaseLimit(respose);

					// The list is cleared before refilling, so a repeated Load replaces the
					// entries instead of appending duplicates.
					shopItemList.Clear();
					foreach (var data in respose.ProductList)
					{
						var model = new ShopItemData(data);
						// Entries are added unfiltered; the RemoveAll below drops every one whose
						// IsExist is false, meaning past its end time or limited with no stock
						// left.
						shopItemList.Add(model);
					}

					// 販売時間を過ぎている場合、販売終了
					shopItemList.RemoveAll(x => !x.IsExist);

					// 終了イベント
					completeEvent();
				},
				ex =>
				{
					// エラー発生時 
					errorEvent(ex as NetworkException);
				});


			}
			else if (shopId == 2)
			{

			}
			else
			{
				// Only this branch takes the shop name and type from the server, and it does no
				// IsExist filtering, so expired or sold-out entries stay in the list.
				var request = new ShopItemList(shopId);
				request.OnRequestAsObservable()
				.Subscribe(response =>
				{
					var respose = request.ResponseData;
					playerInfo = new PlayerData(respose.Player);
					shopName = respose.ShopName;
					// The server's integer is cast straight to ShopType with no range check.
					shopType = (ShopType)respose.ShopType;

					shopItemList.Clear();
					foreach (var data in respose.ShopItemList)
					{
						var model = new ShopItemData(data);
						shopItemList.Add(model);
					}

					// 終了イベント
					completeEvent();
				},
				ex =>
				{
					// エラー発生時 
					errorEvent(ex as NetworkException);
				});
			}
		}

		/// <summary>
		/// 購入する
		/// </summary>
		/// <param name="shopItemId">販売ID</param>
		/// <param name="completeEvent">購入完了時に行うイベント</param>
		/// <param name="errorEvent">エラー発生時に行うイベント</param>
		public void PurchaseItem(int shopItemId, Action completeEvent, Action<NetworkException> errorEvent)
		{
			// 購入
			var request = new ShopItemBuy(shopItemId);
			request.OnRequestAsObservable()
			.Subscribe(response =>
			{
				// As in Load, the data comes from request.ResponseData rather than the emitted
				// value.
				var respose = request.ResponseData;
				playerInfo = new PlayerData(respose.Player);
				isPresent = respose.IsPresent;
				// Each updated item is wrapped in an ItemModel and appended; buyItemList is never
				// cleared on this model, so entries from earlier purchases made through the same
				// instance remain in it.
				foreach (var data in respose.UpdateItemList)
				{
					var model = new ItemModel(data);
					buyItemList.Add(model);
				}
				// ItemManager receives the raw update list, separately from the ItemModel wrappers
				// kept for the result display.
				SingletonClass<ItemManager>.Instance.SetData(respose.UpdateItemList);
				// Ships, crew and parts granted by the purchase are added one at a time to
				// GameModel.
				foreach (var data in respose.UpdateShipList)
				{
					SingletonClass<GameModel>.Instance.AddShip(data);
				}

				foreach (var data in respose.UpdateCrewList)
				{
					SingletonClass<GameModel>.Instance.AddCrew(data);

				}

				foreach (var data in respose.UpdatePartsList)
				{
					SingletonClass<GameModel>.Instance.AddParts(data);
				}

				// Depends on shopItemList holding an entry with this id. If Load has not filled
				// the list, FirstOrDefault returns null.
				var shop = shopItemList.FirstOrDefault(x => x.Id == shopItemId);
				shop.UpdateData(respose.ShopItem);


				// 終了イベント
				completeEvent();
			},
			ex =>
			{
				// エラー発生時 
				errorEvent(ex as NetworkException);
			});
		}

		/// <summary>
		/// プレイヤー情報
		/// </summary>
		public class PlayerData
		{
			/// <summary>
			/// インゴット
			/// </summary>
			public int ChargeIngot { get; private set; } = default;

			/// <summary>
			/// 無料インゴット
			/// </summary>
			public int FreeIngot { get; private set; } = default;

			/// <summary>
			/// 交換ポイント
			/// </summary>
			public int ExchangePoint { get; private set; } = default;

			/// <summary>
			/// 指定した通貨の所持数を取得する
			/// </summary>
			/// <param name="type">使用する通貨</param>
			/// <returns>所持数</returns>
			public int GetPossessionCost(CostType type)
			{
				// Balances come from ItemManager, not from this object's fields. For example,
				// after a constructor has registered ChargeIngot 120 and FreeIngot 30, AllIngot
				// returns 150 and ChargeIngot returns 120.
				switch (type)
				{
					case CostType.ChargeIngot:
						return SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotPay);

					case CostType.AllIngot:
						return SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.IngotTotal);

					case CostType.ExchangePoint:
						return SingletonClass<ItemManager>.Instance.GetItemQuantity(ImportantItem.CurrencyExchange);

					// Any other type, including CostType.None set for paid products, logs a
					// warning and reports 0.
					default:
						Debug.LogWarning("存在しない支払い方法:" + type);
						return 0;
				}
			}

			/// <summary>
			/// Sets the three fields and registers four quantities in ItemManager. The total is the
			/// sum of paid and free ingots, so 120 and 30 register 150 under IngotTotal.
			/// </summary>
			public PlayerData(ShopItemList.ResponseBody.BasicData.PlayerData data)
			{
				this.ChargeIngot = data.ChargeIngot;
				this.FreeIngot = data.FreeIngot;
				this.ExchangePoint = data.ExchangePoint;

				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.ChargeIngot + data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.ChargeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyExchange, data.ExchangePoint);
			}
			public PlayerData(ShopItemBuy.ResponseBody.BasicData.PlayerData data)
			{
				ChargeIngot = data.ChargeIngot;
				FreeIngot = data.FreeIngot;
				ExchangePoint = data.ExchangePoint;

				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.ChargeIngot + data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.ChargeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.CurrencyExchange, data.ExchangePoint);
			}

			/// <summary>
			/// This response carries no exchange points. ExchangePoint stays at 0 and the
			/// CurrencyExchange quantity in ItemManager is left as it was; the same holds for the
			/// PurchaseBuy constructor below.
			/// </summary>
			public PlayerData(PurchaseProductList.ResponseBody.BasicData.PlayerData data)
			{
				this.ChargeIngot = data.ChargeIngot;
				this.FreeIngot = data.FreeIngot;

				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.ChargeIngot + data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.ChargeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.FreeIngot);
			}
			public PlayerData(PurchaseBuy.ResponseBody.BasicData.PlayerData data)
			{
				ChargeIngot = data.ChargeIngot;
				FreeIngot = data.FreeIngot;

				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotTotal, data.ChargeIngot + data.FreeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotPay, data.ChargeIngot);
				SingletonClass<ItemManager>.Instance.RegistItemQuantity(ImportantItem.IngotFree, data.FreeIngot);
			}
		}

		/// <summary>
		/// ショップ商品情報
		/// </summary>
		public class ShopItemData
		{
			/// <summary>
			/// 商品ID
			/// </summary>
			public int Id { get; private set; }

			/// <summary>
			/// 課金アイテム商品ID
			/// </summary>
			public string ProductId { get; private set; }

			/// <summary>
			/// 商品名
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// 支払い方法
			/// <see cref="CostType"/>
			/// </summary>
			public CostType CostType { get; private set; }

			/// <summary>
			/// 価格
			/// </summary>
			public int Cost { get; private set; }

			/// <summary>
			/// 支払い名
			/// </summary>
			public string CostName { get; private set; }

			/// <summary>
			/// 説明文
			/// </summary>
			public string Description { get; private set; }

			/// <summary>
			/// 購入数制限があるか
			/// </summary>
			public bool IsLimit { get; private set; }

			/// <summary>
			/// 残りの在庫
			/// </summary>
			public int Stock { get; private set; }

			/// <summary>
			/// 販売終了日時
			/// （UnixTime）
			/// </summary>
			public long EndTime { get; private set; }

			/// <summary>
			/// セール中か
			/// </summary>
			public bool IsSale { get; private set; }

			/// <summary>
			/// 商品インゴット
			/// （課金アイテムのみで使用）
			/// </summary>
			public int Ingot { get; private set; }

			/// <summary>
			/// 表示できるかどうか
			/// </summary>
			public bool IsExist 
			{
				// The entry is shown only while it is within its sale period and in stock. EndTime
				// 0 counts as within the period. Otherwise the remaining time until EndTime must
				// have a positive seconds part. For stock, an unlimited entry passes regardless of
				// Stock, while a limited entry with Stock 0 fails.
				get 
				{
					bool exist = false;

					// 期間内であれば
					if (EndTime == 0 || 0 < SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(EndTime).Seconds) 
					{
						// 在庫があれば
						exist = !IsLimit || 0 < Stock;
					}

					return exist;
				} 
			}

			/// <summary>
			/// ProductId and Ingot are not set here, so they keep null and 0.
			/// </summary>
			public ShopItemData(ShopItemList.ResponseBody.BasicData.ShopItemData data)
			{
				this.Id = data.Id;
				this.Name = data.Name;
				this.CostType = (CostType)data.CostType;
				this.Cost = data.Cost;
				this.CostName = data.CostName;
				this.Description = data.Description;
				this.IsLimit = data.IsLimit;
				Stock = data.Stock;
				this.EndTime = data.EndTime;
				this.IsSale = data.IsSale;
			}
			/// <summary>
			/// Paid products have no in-game currency. CostType is None, Price is stored as Cost,
			/// and CostName stays null.
			/// </summary>
			public ShopItemData(PurchaseProductList.ResponseBody.BasicData.ProductData data)
			{
				Id = data.Id;
				ProductId = data.ProductId;
				Name = data.Name;
				CostType = CostType.None;
				Cost = data.Price;
				Description = data.Description;
				IsLimit = data.IsLimit;
				Stock = data.Stock;
				EndTime = data.EndTime;
				IsSale = data.IsSale;
				Ingot = data.Ingot;
			}
			/// <summary>
			/// データを更新する
			/// </summary>
			/// <param name="data"></param>
			public void UpdateData(ShopItemBuy.ResponseBody.BasicData.ShopItemData data)
			{
				// Overwrites every field except ProductId and Ingot with the post-purchase state,
				// so a limited item's Stock drops as the server reports.
				Id = data.Id;
				Name = data.Name;
				CostType = (CostType)data.CostType;
				Cost = data.Cost;
				CostName = data.CostName;
				Description = data.Description;
				IsLimit = data.IsLimit;
				Stock = data.Stock;
				EndTime = data.EndTime;
				IsSale = data.IsSale;
			}
		}
	}
}
