using System;
using System.Collections.Generic;
using VELBEVEX.AssetBundle;
using VELBEVEX.Network;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Shop
{
	/// <summary>
	/// ショップ画面で使うデータを管理する
	/// </summary>
	public class ShopModel : SingletonClass<ShopModel>
	{
		/// <summary>
		/// ショップ一覧データ
		/// </summary>
		private List<ShopInfo> shopInfoList = new List<ShopInfo>();

		/// <summary>
		/// ショップ一覧データ
		/// </summary>
		public List<ShopInfo> ShopInfoList { get { return shopInfoList; } }

		/// <summary>
		/// バナーリスト
		/// </summary>
		private List<BannerModel> bannerList = new List<BannerModel>();

		/// <summary>
		/// バナーリスト
		/// </summary>
		public List<BannerModel> BannerList { get { return bannerList; } }
				
		/// <summary>
		/// 購入年齢ランク
		/// </summary>
		private int purchaseRank = default;

		/// <summary>
		/// 購入年齢ランク
		/// </summary>
		public int PurchaseRank { get { return purchaseRank; } }

		/// <summary>
		/// 現在の購入額
		/// </summary>
		public int CurrentPurchase { get; private set; } = default;

		/// <summary>
		/// 年齢別の購入上限金額
		/// </summary>
		public int MaxPurchase { get; private set; } = default;

		/// <summary>
		/// VIPランク
		/// </summary>
		private ReactiveProperty<int> vipRank = new ReactiveProperty<int>();
		public ReactiveProperty<int> VipRank { get { return vipRank; } }
		/// <summary>
		/// VIPアイコン
		/// </summary>
		private ReactiveProperty<int> iconId = new ReactiveProperty<int>();
		public ReactiveProperty<int> IconId { get { return iconId; } }
		/// <summary>
		/// 次VIPランクの購入金額
		/// </summary>
		private ReactiveProperty<int> nextVipRankPrice = new ReactiveProperty<int>();
		public ReactiveProperty<int> NextVipRankPrice { get { return nextVipRankPrice; } }

		/// <summary>
		/// ショップ一覧情報をロード
		/// </summary>
		/// <param name="completeEvent">ロード完了時のイベント</param>
		/// <param name="errorEvent">ロード失敗時のイベント</param>
		public void LoadShopList(Action completeEvent, Action<NetworkException> errorEvent)
		{
			// Fills VIP data, the shop list and the banners from one response.
			var request = new VELBEVEX.Network.Shop();

			request.OnRequestAsObservable()
			.Subscribe(response =>
			{
				var respose = request.ResponseData;

				var player = respose.Player;
				// VIP values are ReactiveProperties, so subscribers update as soon as this runs.
				InitVip(player);

				// Both lists are cleared before filling, so reloading replaces their contents.
				shopInfoList.Clear();
				foreach (var data in respose.ShopList)
				{
					var model = new ShopInfo(data);
					shopInfoList.Add(model);
				}

				bannerList.Clear();

				foreach (var data in respose.BannerList)
				{
					var model = new BannerModel(data);
					bannerList.Add(model);
				}

				completeEvent();
			},
			ex =>
			{
				// エラー発生時 
				errorEvent(ex as NetworkException);
			});
		}

		/// <summary>
		/// アイテムを取得する
		/// </summary>
		/// <param name="shopId">ショップID</param>
		/// <param name="completeEvent">終了時のイベント</param>
		/// <param name="errorEvent">エラー発生時のイベント</param>
		public void LoadItemList(int shopId, Action<ShopItemModel> completeEvent, Action<NetworkException> errorEvent)
		{
			// Each call makes a new model, so purchase state such as BuyItemList is not shared
			// between popups.
			var model = new ShopItemModel();
			model.Load(shopId, () =>
			{
				completeEvent(model);
			},
			errorEvent);

		}

		/// <summary>
		/// ショップ一覧の画像を取得する
		/// </summary>
		/// <param name="shopId">ショップID</param>
		/// <param name="obj">読み込みの購読を紐づけるオブジェクト</param>
		/// <param name="completeEvent">完了イベント</param>
		public void LoadShopIcon(int shopId, GameObject obj, Action<Sprite> completeEvent)
		{
			// Shop ids are padded to two digits, so id 7 loads "Shops/Icon/shop_icon_07".
			string path = string.Format(ShopIconPath, shopId);

			// Load errors are swallowed; on failure the callback never runs and the icon keeps its
			// previous sprite.
			AssetLoader.LoadAsObservable<Sprite>(path)
			.Subscribe(
			sp =>
			{
				if (completeEvent != null)
				{
					completeEvent(sp);
				}

			},
			ex =>
			{

			}).AddTo(obj);
		}

		/// <summary>
		/// 獲得アイテムのアイコンを取得する
		/// </summary>
		/// <param name="itemId">アイテムID</param>
		/// <param name="obj">読み込みの購読を紐づけるオブジェクト</param>
		/// <param name="completeEvent">完了イベント</param>
		public void LoadItemIcon(int itemId, GameObject obj, Action<Sprite> completeEvent)
		{
			// Item ids are padded to four digits, so id 12 loads "shop_item_icon_0012".
			string path = string.Format(ItemIconPath, itemId);

			AssetLoader.LoadAsObservable<Sprite>(path)
			.Subscribe(
			sp =>
			{
				if (completeEvent != null)
				{
					completeEvent(sp);
				}

			},
			ex =>
			{

			}).AddTo(obj);
		}

		/// <summary>
		/// 支払い金種のアイコンを取得する
		/// </summary>
		/// <param name="ingotId">支払い金種ID</param>
		/// <param name="completeEvent">完了イベント</param>
		public void LoadIngotIcon(int ingotId, Action<Sprite> completeEvent)
		{
			// Ingot ids are padded to three digits, so id 5 loads "shop_ingot_005". Unlike the
			// other loaders, this subscription is not tied to any GameObject.
			string path = string.Format(IngotIconPath, ingotId);

			AssetLoader.LoadAsObservable<Sprite>(path)
			.Subscribe(
			sp =>
			{
				if (completeEvent != null)
				{
					completeEvent(sp);
				}
			},
			ex =>
			{

			});
		}

		/// <summary>
		/// 現在の購入額と購入上限額を更新する
		/// </summary>
		/// <param name="data"></param>
		public void UpdatePurchaseLimit(PurchaseProductList.ResponseBody.BasicData data)
		{
			// Both values come straight from the server; nothing here compares them.
			CurrentPurchase = data.CurrentPurchase;
			MaxPurchase = data.MaxPurchase;		
		}

		/// <summary>
		/// 現在の購入額と購入上限額を更新する
		/// </summary>
		/// <param name="data"></param>
		public void UpdatePurchaseLimit(PurchasePassInfo.ResponseBody.BasicData data)
		{
			CurrentPurchase = data.CurrentPurchase;
			MaxPurchase = data.MaxPurchase;
		}

		/// <summary>
		/// 現在の購入額と購入上限額を更新する
		/// </summary>
		/// <param name="data"></param>
		public void UpdatePurchaseLimit(PurchasePassBuy.ResponseBody.BasicData data)
		{
			CurrentPurchase = data.CurrentPurchase;
			MaxPurchase = data.MaxPurchase;
		}

		/// <summary>
		/// 現在の購入額と購入上限額を更新する
		/// </summary>
		/// <param name="data"></param>
		public void UpdatePurchaseLimit(PurchaseBuy.ResponseBody.BasicData data)
		{
			CurrentPurchase = data.CurrentPurchase;
			MaxPurchase = data.MaxPurchase;
		}


		/// <summary>
		/// 現在の購入額と購入上限額を更新する
		/// </summary>
		/// <param name="data"></param>
		public void UpdatePurchaseLimit(DebugPurchase.ResponseBody.BasicData data)
		{
			CurrentPurchase = data.CurrentPurchase;
			MaxPurchase = data.MaxPurchase;
		}

		/// <summary>
		/// VIPデータの初期化
		/// </summary>
		/// <param name="data"></param>
		public void InitVip(VELBEVEX.Network.Shop.ResponseBody.BasicData.PlayerData data)
		{
			// purchaseRank is set only here; UpdateVip leaves it unchanged.
			purchaseRank = data.PurchaseRank;
			vipRank.Value = data.VipRank;
			iconId.Value = data.IconId;
			nextVipRankPrice.Value = data.NextVipRankPrice;
		}

		/// <summary>
		/// VIPデータの更新
		/// </summary>
		/// <param name="data"></param>
		public void UpdateVip(PurchaseBuy.ResponseBody.BasicData.PlayerData data)
		{
			vipRank.Value = data.VipRank;
			iconId.Value = data.IconId;
			nextVipRankPrice.Value = data.NextVipRankPrice;
		}

		/// <summary>
		/// VIPデータの更新
		/// </summary>
		/// <param name="data"></param>
		public void UpdateVip(DebugPurchase.ResponseBody.BasicData.PlayerData data)
		{
			vipRank.Value = data.VipRank;
			iconId.Value = data.IconId;
			nextVipRankPrice.Value = data.NextVipRankPrice;
		}

		/// <summary>
		/// インゴットショップのインデックス
		/// </summary>
		public const int IngotShopIndex = 0;

		/// <summary>
		/// パスショップのインデックス
		/// </summary>
		public const int PassShopIndex = 1;

		/// <summary>
		/// ショップアイコンのパス
		/// </summary>
		private const string ShopIconPath = "Shops/Icon/shop_icon_{0:00}";

		/// <summary>
		/// アイテムアイコンのパス
		/// </summary>
		private const string ItemIconPath = "Shops/ItemIcon/shop_item_icon_{0:0000}";

		/// <summary>
		/// 支払い金種アイコンのパス
		/// </summary>
		private const string IngotIconPath = "Shops/IngotIcon/shop_ingot_{0:000}";

		static Action<Exception> eha = null;
		static Action<Exception> ehb = null;
		static Action<Exception> ehc = null;

		/// <summary>
		/// ショップ情報
		/// </summary>
		public class ShopInfo
		{
			/// <summary>
			/// ショップのID
			/// </summary>
			public int Id { get; private set; }

			/// <summary>
			/// ショップ名
			/// </summary>
			public string Name { get; private set; }

			/// <summary>
			/// 新規ショップ情報か
			/// </summary>
			public bool IsNew { get; private set; }

			/// <summary>
			/// ショップを開いた時にNewを消すために実行する
			/// </summary>
			public void Open() 
			{
				IsNew = false;
			}

			/// <summary>
			/// 初期化
			/// </summary>
			/// <param name="data">ショップの情報の初期化に使うデータ</param>
			public ShopInfo(VELBEVEX.Network.Shop.ResponseBody.BasicData.ShopData data)
			{
				Id = data.Id;
				Name = data.Name;
				IsNew = data.IsNew;
			}			
		}		
	}
}
