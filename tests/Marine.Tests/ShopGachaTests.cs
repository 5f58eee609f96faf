// The gacha, shop, purchase pass and VIP: each test starts at home, goes where the player goes through the
// game's own buttons, lets the server stand-in answer, taps through the popups and checks what the game computed.
// Purchases for money go through the billing stand-in, which answers unpaid; no test here sets another answer.
using System;
using System.Collections.Generic;
using System.Linq;
using Marine.Menu;
using Marine.Menu.Gacha;
using Marine.Menu.Shop;
using Marine.Menu.PurchasePass;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VELBEVEX.Text;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class ShopGachaTests : IDisposable
	{
		readonly List<KeyValuePair<string, string>> calls = new List<KeyValuePair<string, string>>();

		public ShopGachaTests()
		{
			Game.StartToHome();
			BackHome();
			Game.Server.Received = (api, json) => { lock (calls) calls.Add(new KeyValuePair<string, string>(api, json)); };
		}

		public void Dispose()
		{
			Game.Server.Received = null;
		}

		/// <summary>The APIs the client called since the test began, oldest first.</summary>
		string[] Calls { get { lock (calls) return calls.Select(c => c.Key).ToArray(); } }

		string Request(string api)
		{
			lock (calls)
			{
				var found = calls.LastOrDefault(c => c.Key == api).Value;
				Assert.True(found != null, "no " + api + " among " + string.Join(", ", calls.Select(c => c.Key)));
				return found;
			}
		}

		static MenuManager Menu { get { return SingletonMonoBehaviour<MenuManager>.Instance; } }

		static MenuSceneBase Current { get { return MenuManager.PreviousMenu; } }

		/// <summary>No scene change, curtain or unload is under way: the player's taps reach the screen.</summary>
		static bool Idle
		{
			get { return !Menu.IsChangeScene && !TransitionManager.IsTransition && MenuManager.LoadedScenes.All(m => m == Current || m.IsDeactiveScene); }
		}

		/// <summary>Taps, then runs frames until the menu scene T is up and settled.</summary>
		static T Open<T>(Action tap) where T : MenuSceneBase
		{
			tap();
			Game.RunUntil(() => Current is T && Idle, typeof(T).Name);
			return (T)Current;
		}

		/// <summary>Closes what is open and goes back to home by the menu's back button, as the player does.</summary>
		static void BackHome()
		{
			for (int i = 0; i < 5 && !(Current is Marine.Menu.Home.HomeManager); i++)
			{
				Game.RunUntil(() => Idle, "the menu to settle");
				while (Top<PopupPresenterBase>() != null) { CloseTop(); EngineLoop.Tick(); }
				var from = Current;
				// the back button takes one tap in half a second
				EngineLoop.RunUntil(() => false, 35);
				Tap(Game.Get<Button>(MenuCommon.Instance, "backButton"));
				if (!EngineLoop.RunUntil(() => Current != from && Idle, 1200))
					Assert.Fail("the menu before " + from.SceneName + ": " + Current.SceneName + " change=" + Menu.IsChangeScene + " curtain=" + TransitionManager.IsTransition
						+ " loaded=" + string.Join(",", MenuManager.LoadedScenes.Select(m => m.SceneName + (m.IsDeactiveScene ? "-" : "+"))) + " popups=" + Windows.Count);
				// home shows its login popups again (the news): the player closes them
				if (Current is Marine.Menu.Home.HomeManager) EngineLoop.RunUntil(() => false, 30);
			}
			Assert.IsType<Marine.Menu.Home.HomeManager>(Current);
			while (Top<PopupPresenterBase>() != null) { CloseTop(); EngineLoop.RunUntil(() => false, 10); }
		}

		static List<PopupWindow> Windows { get { return Game.Get<List<PopupWindow>>(PopupWindowManager.Instance, "popupWindowList"); } }

		/// <summary>The presenter of the popup on top, when it is a T (GetComponents: a scene-made object that is
		/// asked for a component it lacks would give one).</summary>
		static T Top<T>() where T : PopupPresenterBase
		{
			var windows = Windows;
			return windows.Count == 0 ? null : windows[windows.Count - 1].GetComponentsInChildren<PopupPresenterBase>(true).OfType<T>().FirstOrDefault();
		}

		static T WaitTop<T>(string what) where T : PopupPresenterBase
		{
			Game.RunUntil(() => Top<T>() != null, what);
			return Top<T>();
		}

		/// <summary>Taps the close (else OK) button of the popup on top.</summary>
		static void CloseTop()
		{
			var buttons = Windows[Windows.Count - 1].GetComponentsInChildren<Button>().Where(b => b.IsActive() && Host.Program.OnScreen(b));
			Tap(buttons.FirstOrDefault(b => b.name == "closeButton") ?? buttons.First(b => b.name == "okButton"));
		}

		/// <summary>A long press on the button until a popup opens over the others: that popup.</summary>
		static T Hold<T>(Button button, string what) where T : PopupPresenterBase
		{
			var open = Windows.Count;
			Game.Press(button, () => Windows.Count > open, what);
			return Top<T>();
		}

		/// <summary>Taps OK on the simple message on top and returns its title and message.</summary>
		static string[] TapMessage(string what)
		{
			var view = Game.Get<SimplePopupView>(WaitTop<SimplePopupPresenter>(what), "view");
			var text = new[] { view.TitleLabel.text, view.MainLabel.text };
			Tap(view.OkButton.Button());
			Game.RunUntil(() => Top<SimplePopupPresenter>() == null || Game.Get<SimplePopupView>(Top<SimplePopupPresenter>(), "view") != view, "the message to close");
			return text;
		}

		static void Tap(Component button) { Game.Tap(button); }

		static T Field<T>(object target, params string[] path)
		{
			object o = target;
			foreach (var name in path) o = Game.Get<object>(o, name);
			return (T)o;
		}

		static Marine.Menu.Home.FooterPresenter Footer { get { return Game.Find<Marine.Menu.Home.FooterPresenter>(); } }

		// ---- gacha ----

		static GachaManager OpenGacha()
		{
			return Open<GachaManager>(() => Tap(Field<Marine.Menu.Home.FooterButtonView>(Footer, "salvageButton").NextButton));
		}

		static GachaPresenter Presenter() { return Game.Get<GachaPresenter>(Gacha, "presenter"); }

		static GachaButtonPresenter[] Buttons() { return Game.Get<GachaButtonPresenter[]>(Presenter(), "buttons"); }

		/// <summary>The holdings the gacha screen shows for the resource type (0 ingots, 1 points, 2 tickets).</summary>
		static string[] Holdings(int type)
		{
			var resource = Field<GachaResourceView.Resource[]>(Presenter(), "view", "resource", "view", "resourceList")[type];
			Assert.True(resource.area.activeSelf);
			return resource.items.Select(t => t.text).ToArray();
		}

		/// <summary>Shows the gacha of the tab, as the player's tap on the tab does.</summary>
		static void SelectTab(int tab)
		{
			var tabs = Field<List<TabManager.TabData>>(Presenter(), "tabManager", "tabDataList");
			Tap(tabs[tab].tabButton.Button);
			Game.RunUntil(() => Game.Get<GachaDataModel>(Presenter(), "dataModel") == GachaModel.Instance.GachaList[tab], "the tab's gacha");
		}

		/// <summary>Taps the package's button, answers yes, skips the animation and waits for the result back on
		/// the gacha (a new scene: Gacha then stands for the new one); returns what the confirmation asked.</summary>
		static string Draw(int button, Action<Marine.Menu.Enhance.Anime.AnimeGacha> whileAnimating = null)
		{
			Tap(Buttons()[button].Button);
			var confirm = WaitTop<GachaConfirmPopup>("the draw's confirmation");
			var asked = Game.Get<Text>(confirm, "askText").text;
			var anime = Open<Marine.Menu.Enhance.Anime.AnimeGacha>(() => Tap(Game.Get<Button>(confirm, "yesButton")));
			Assert.False(Game.Get<Button>(MenuCommon.Instance, "backButton").gameObject.activeSelf);
			if (whileAnimating != null) whileAnimating(anime);
			Open<GachaManager>(() => Tap(Game.Get<Button>(anime, "AllSkipButton")));
			return asked;
		}

		/// <summary>The gacha scene shown (after a draw, the gacha is loaded anew).</summary>
		static GachaManager Gacha { get { return (GachaManager)Current; } }

		static string Asks(ItemModel item) { return item.Name + "を消費してサルベージします\nよろしいですか？"; }

		/// <summary>Closes the result (its ships' count is returned) and then the bonus popup (its title is returned).</summary>
		static string[] CloseResults()
		{
			var result = WaitTop<GachaResult10PopupPresenter>("the draw's result");
			var ships = Field<Transform>(result, "view", "shipIconLayer").childCount;
			Tap(Field<GachaResult10PopupView>(result, "view").CloseButton);
			var bonus = WaitTop<GachaBonusPopup>("the draw's bonus");
			var title = Game.Get<Text>(bonus, "title").text;
			var items = Game.Get<Transform>(bonus, "itemParent").childCount;
			Tap(Game.Get<Button>(bonus, "closeButton"));
			Game.RunUntil(() => Top<PopupPresenterBase>() == null, "the popups to close");
			return new[] { ships.ToString(), title, items.ToString() };
		}

		[Fact]
		public void TheGachaListsItsDrawsAndDrawsOnceWithAnimationAndResult()
		{
			OpenGacha();
			var model = GachaModel.Instance;
			Assert.Equal(new[] { "Rare Ship Gacha", "Friend Point Gacha", "Ticket Gacha", "Event Ship Gacha" }, model.GachaList.Select(g => g.Name));
			Assert.Equal(4, Field<List<TabManager.TabData>>(Presenter(), "tabManager", "tabDataList").Count);
			SelectTab(0);
			// the rare gacha's packages, the cheaper one recommended, and the ingots held (paid, free)
			var buttons = Buttons();
			Assert.Equal(new[] { "1 draw", "10 draws" }, buttons.Select(b => Game.Get<GachaButtonView>(b, "view").ButtonLabel.text));
			Assert.Equal(new[] { "30", "300" }, buttons.Select(b => Game.Get<GachaButtonView>(b, "view").ItemNum.text));
			var sprites = Game.Get<Sprite[]>(buttons[0], "buttonSprites");
			Assert.Same(sprites[1], Game.Get<GachaButtonView>(buttons[0], "view").ButtonImage.sprite);
			Assert.Same(sprites[0], Game.Get<GachaButtonView>(buttons[1], "view").ButtonImage.sprite);
			Assert.Equal(new[] { "200", "1000" }, Holdings(0));

			var asked = Draw(0, a =>
			{
				// the animation shows the one ship drawn, its long name on the long-name line
				Assert.True(Game.Get<bool>(a, "isSingle"));
				Assert.Equal("Light Cruiser B", Field<Text>(a, "single", "mainShipIcon", "name9_11").text);
			});
			Assert.Equal(Asks(ItemManager.Instance.GetItemModel(ImportantItem.IngotTotal)), asked);
			Assert.Contains("\"package_id\":1", Request("gacha_rare_play"));
			// back on the gacha: one ship, the bonus of the draw
			Assert.Equal(new[] { "1", "1 drawおまけ受け取り", "1" }, CloseResults());
			Assert.True(GameModel.Instance.ShipModelList.ContainsKey(1006));
		}

		[Fact]
		public void TenDrawsShowTenShips()
		{
			OpenGacha();
			SelectTab(0);
			Draw(1, anime =>
			{
				// the animation lays out one card a ship
				Assert.False(Game.Get<bool>(anime, "isSingle"));
				Assert.Equal(10, GachaModel.Instance.GetShipList.Length);
			});
			Assert.Contains("\"package_id\":2", Request("gacha_rare_play"));
			// a press held on the last ship's icon: its detail with its status and radar chart
			var icon = Field<GachaResult10PopupView>(WaitTop<GachaResult10PopupPresenter>("the draw's result"), "view").Icon;
			// ten icons shown, and no template beside them
			Assert.Equal(10, Windows[Windows.Count - 1].GetComponentsInChildren<ShipIconMiniButton>().Count(b => b.gameObject.activeInHierarchy));
			var detail = Field<Marine.Menu.Popup.DetailShipPopupView>(Hold<Marine.Menu.Popup.DetailShipPopupPresenter>(Field<Button>(icon, "view", "button"), "the ship's detail"), "view");
			Assert.Equal(new[] { "30", "20", "40", "12", "40", "30", "20", "25", "15" }, Game.Get<Text[]>(detail, "status").Select(t => t.text));
			Assert.NotNull(detail.GraphManager);
			Assert.Empty(detail.Tab.GetComponentsInChildren<TabButton>()); // no tab template
			Tap(detail.CloseButton);
			Game.RunUntil(() => Top<GachaResult10PopupPresenter>() != null, "the detail to close");
			Assert.Equal(new[] { "10", "10 drawsおまけ受け取り", "1" }, CloseResults());
			Assert.True(GameModel.Instance.ShipModelList.ContainsKey(1109));
		}

		[Fact]
		public void PointTicketAndEventGachasDrawWithTheirOwnCurrency()
		{
			OpenGacha();
			// friend points (held 500, cost 200), a bronze ticket (held 3, cost 1), paid ingots (held 200, cost 50)
			SelectTab(1);
			Assert.Equal(new[] { "500" }, Holdings(1));
			Assert.Equal(Asks(ItemManager.Instance.GetItemModel(ImportantItem.CurrencyFriend)), Draw(0));
			Assert.Contains("gacha_point_play", Calls);
			Assert.Equal("1", CloseResults()[0]);

			SelectTab(2);
			Assert.Equal(new[] { "3", "0", "0" }, Holdings(2));
			Assert.Equal("Bronze gacha ticketを消費してサルベージします\nよろしいですか？", Draw(0));
			Assert.Contains("gacha_ticket_play", Calls);
			Assert.Equal("1", CloseResults()[0]);

			SelectTab(3);
			Assert.Equal(Asks(ItemManager.Instance.GetItemModel(ImportantItem.IngotPay)), Draw(0));
			Assert.Contains("gacha_event_play", Calls);
			Assert.Equal("1", CloseResults()[0]);
			// the gacha comes back on the tab last drawn
			Assert.Equal(3, GachaModel.Instance.SelectedTab);
		}

		[Fact]
		public void ALackOfTicketsWarnsAndALackOfPaidIngotsOffersIngots()
		{
			OpenGacha();
			// ten tickets asked, three or fewer held: a warning, no draw
			SelectTab(2);
			Tap(Buttons()[1].Button);
			Assert.Equal(new[] { TextManager.Get(VELBEVEX.Text.Error.WarningTitle), TextManager.Get(VELBEVEX.Text.Gacha.ShortTicket) }, TapMessage("the lack of tickets"));

			// 500 paid ingots asked, 200 or fewer held: the offer to buy ingots, no draw
			SelectTab(3);
			Tap(Buttons()[1].Button);
			var offer = WaitTop<Marine.Menu.Popup.ConfirmIngotPurchasePopupPresenter>("the offer to buy ingots");
			Assert.True(Game.Get<bool>(offer, "isShort"));
			Tap(Field<Button>(offer, "view", "closeButton"));
			Game.RunUntil(() => Top<PopupPresenterBase>() == null, "the offer to close");
			Assert.DoesNotContain(Calls, c => c.StartsWith("gacha_") && c.EndsWith("_play"));
		}

		// ---- shop ----

		static ShopManager OpenShop()
		{
			return Open<ShopManager>(() => Tap(Game.Get<Button>(Footer, "shopButton")));
		}

		static ShopListIcon[] Shops(ShopManager shop)
		{
			return Field<ScrollAssistant<ShopListIcon>>(shop, "topPresenter", "scroll").Items.ToArray();
		}

		static void TapShop(ShopManager shop, int index)
		{
			Tap(Field<ShopListIconView>(Shops(shop)[index], "view").Button);
		}

		static ShopItem[] Items(ShopItemListPopupPresenter list)
		{
			return Game.Get<ScrollAssistant<ShopItem>>(list, "scroll").Items.ToArray();
		}

		/// <summary>When the store asks the player's age (the first purchase of the game), the player gives a birth date.</summary>
		static bool AnswerAge()
		{
			EngineLoop.Tick();
			var age = Top<PurchaseAgeConfirmPopupPresenter>();
			if (age == null) return false;
			var view = Game.Get<PurchaseAgeConfirmPopupView>(age, "view");
			Game.Get<InputField>(view, "dateOfBirthInputField").text = "20000101";
			Tap(view.OKButton);
			TapMessage("the age confirmed");
			return true;
		}

		[Fact]
		public void TheShopListsItsShopsAndSellsAnItemForIngots()
		{
			var shop = OpenShop();
			Assert.Equal(new[] { "Ingot shop", "Pass shop", "Exchange shop" }, ShopModel.Instance.ShopInfoList.Select(i => i.Name));
			Assert.Equal(new[] { "Ingot shop", "Pass shop", "Exchange shop" }, Shops(shop).Select(i => Field<ShopListIconView>(i, "view").Name.text));
			// the VIP rank and what the next rank costs
			Assert.Equal(1, ShopModel.Instance.VipRank.Value);
			Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.Vip.Price), 1000), Field<Text>(shop, "topPresenter", "vip", "nextRank").text);

			TapShop(shop, 2);
			var list = WaitTop<ShopItemListPopupPresenter>("the exchange shop");
			Assert.Contains("shop_item_list", Calls);
			Assert.Equal(new[] { "Stamina ticket x1", "Quick build ticket x3" }, Items(list).Select(i => Field<ShopItemView>(i, "view").ItemName.text));
			Tap(Field<ShopItemView>(Items(list)[1], "view").PurchaseButton.Button());
			var confirm = WaitTop<PurchaseConfirmPopupPresenter>("the purchase's confirmation");
			Assert.False(Game.Get<bool>(confirm, "isShortage"));
			Tap(Field<PurchaseConfirmPopupView>(confirm, "view").PurchaseButton.Button());
			var result = WaitTop<PurchaseResultPopupPresenter>("the purchase's result");
			Assert.Contains("\"shop_item_id\":2", Request("shop_item_buy"));
			Assert.Equal("Quick build ticket x3", Field<Text>(result, "view", "itemName").text);
			// the server's answer: 50 free ingots spent, three tickets more, four left in stock
			Assert.Equal(950, ItemManager.Instance.GetItemQuantity(ImportantItem.IngotFree));
			Assert.Equal(6, ItemManager.Instance.GetItemModel(ItemType.Special, 1).Quantity);
			Tap(Field<Button>(result, "view", "closeButton"));
			Game.RunUntil(() => Top<ShopItemListPopupPresenter>() == list, "the result to close");
			Assert.Equal(4, Game.Get<ShopItemModel>(list, "itemModel").ShopItemList[1].Stock);
		}

		[Fact]
		public void BuyingIngotsAsksTheAgeOnceAndTheBillingAnswersUnpaid()
		{
			var shop = OpenShop();
			var rank = GameModel.Instance.PlayerModel.PurchaseRank;
			TapShop(shop, 0);
			Assert.Equal(rank == 0, AnswerAge());
			Assert.NotEqual(0, GameModel.Instance.PlayerModel.PurchaseRank);
			var list = WaitTop<ShopItemListPopupPresenter>("the ingot shop");
			Game.RunUntil(() => Items(list).Length == 1, "the store's products");
			Assert.Contains("purchase_product_list", Calls);
			// a store product is named by its description
			Assert.Equal("100 ingot.", Field<ShopItemView>(Items(list)[0], "view").ItemName.text);

			Tap(Field<ShopItemView>(Items(list)[0], "view").PurchaseButton.Button());
			// the store answers unpaid: an error, nothing sent to the server, nothing confirmed, the ingots as they were
			Assert.Equal(TextManager.Get(VELBEVEX.Text.Purchase.Unknown), TapMessage("the store's answer")[1]);
			Assert.DoesNotContain("purchase_buy", Calls);
			Assert.Empty(UnityEngine.Purchasing.BillingStandIn.ConfirmedProductIds);
			Assert.Equal(200, ItemManager.Instance.GetItemQuantity(ImportantItem.IngotPay));
		}

		[Fact]
		public void TheVipListShowsEachRankAndWhatItGives()
		{
			var header = Field<Marine.Menu.MenuHeaderView>(MenuCommon.Instance.Header, "view");
			var vip = Open<Marine.Menu.Vip.VipManager>(() => Tap(header.VipButton));
			Assert.Contains("purchase_vip_list", Calls);
			Assert.Equal(new[] { 1, 2, 3 }, Marine.Menu.Vip.VipModel.Instance.VipRankList.Select(r => r.Rank));
			var presenter = Game.Get<Marine.Menu.Vip.VipTopPresenter>(vip, "presenter");
			var view = Game.Get<Marine.Menu.Vip.VipTopView>(presenter, "view");
			// the player's rank first, then the next one with its new unlock marked and its rank-up present
			Assert.Equal(TextManager.Get(VELBEVEX.Text.Vip.CurrentTitle), Game.Get<Text>(view, "title").text);
			Assert.Equal("Repeat sortie", Game.Get<Text>(view, "releaseAction").text);
			Assert.False(view.PrevButton.gameObject.activeSelf);
			Tap(view.NextButton);
			Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.Vip.NextTitle), 2), Game.Get<Text>(view, "title").text);
			Assert.Equal("<color=#00FF00>Fourth fleet</color>", Game.Get<Text>(view, "releaseAction").text);
			Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.Vip.Price), 1000), Game.Get<Text>(view, "releasePrice").text);
			// the list makes its icons one a frame
			Game.RunUntil(() => Game.Get<ScrollAssistant<PresentIcon>>(presenter, "scroll").Items.Count == 1, "the rank-up present");
			Assert.False(Game.Get<Image>(view, "isRelease").enabled);
		}

		// ---- purchase pass ----

		static PurchasePassManager OpenPasses()
		{
			var shop = OpenShop();
			return Open<PurchasePassManager>(() => { TapShop(shop, 1); AnswerAge(); });
		}

		[Fact]
		public void ThePassesShowAndTheirPurchaseIsAnsweredUnpaid()
		{
			var passes = OpenPasses();
			Assert.Contains("purchase_pass_info", Calls);
			Assert.Equal(new[] { "pass_regular", "pass_gold" }, PassModel.Instance.ProductIds);
			var view = Field<PurchasePassView>(passes, "presenter", "view");
			// the prices appear once the store has its products
			Game.RunUntil(() => Game.Get<Text>(view, "regularPassPrice").text != "", "the store's products");
			Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.Vip.Price), 610), Game.Get<Text>(view, "regularPassPrice").text);
			Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.Vip.Price), 1220), Game.Get<Text>(view, "goldPassPrice").text);

			Tap(view.RegularPassButton);
			Assert.Equal(TextManager.Get(VELBEVEX.Text.Purchase.Unknown), TapMessage("the store's answer")[1]);
			Assert.DoesNotContain("purchase_pass_buy", Calls);
			Assert.Empty(UnityEngine.Purchasing.BillingStandIn.ConfirmedProductIds);
			Assert.Equal(0, PassModel.Instance.Player.PurchasedPass.Id);
		}

		static string WithHeldPass(string api, string pass)
		{
			var data = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", api + ".json")));
			var held = System.Text.Json.Nodes.JsonNode.Parse(pass);
			if (api == "home") data["purchased_pass"] = held;
			else data["player"]["purchased_pass"] = held;
			return data.ToJsonString();
		}

		[Fact]
		public void AHeldPassGivesItsDailyIngotsAtHome()
		{
			// the server says a regular pass is held, with 100 ingots to give today, 20 of 30 gifts left
			Game.Server.SetAnswer("home", WithHeldPass("home", "{\"id\":1,\"get_ingot\":100,\"rest_date\":20,\"rest_count\":20,\"max_count\":30}"));
			try
			{
				OpenShop();
				Open<Marine.Menu.Home.HomeManager>(() => Tap(Game.Get<Button>(MenuCommon.Instance, "backButton")));
				var reward = WaitTop<ReceivePassRewardPresenter>("the pass's gift");
				var view = Game.Get<ReceivePassRewardView>(reward, "view");
				Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainReceiveCount), 20, 30), Game.Get<Text>(view, "receiveCount").text);
				Assert.True(Game.Get<Image>(view, "titleRegular").gameObject.activeSelf);
				Assert.False(Game.Get<Text>(view, "lastReceiveInfo").gameObject.activeSelf);
				Assert.Equal("100", Field<Text>(view, "itemIcon", "quantity").text);
				Tap(view.CloseButton);
				Game.RunUntil(() => Top<ReceivePassRewardPresenter>() == null, "the gift to close");
				// home shows the pass's days and gifts left
				Assert.True(Game.Get<GameObject>(Footer, "passInfo").activeSelf);
				Assert.Equal(string.Format(TextManager.Get(VELBEVEX.Text.PurchasePass.RemainDay), 20), Game.Get<Text>(Footer, "passRestDateText").text);
			}
			finally
			{
				Game.Server.SetAnswer("home", null);
			}
		}

		[Fact]
		public void BuyingAPassWhileOneStillGivesShowsTheCautionInstead()
		{
			// the server says a gold pass is held with 5 of 30 gifts left
			Game.Server.SetAnswer("purchase_pass_info", WithHeldPass("purchase_pass_info", "{\"id\":2,\"rest_date\":5,\"rest_count\":5,\"max_count\":30}"));
			try
			{
				var passes = OpenPasses();
				var view = Field<PurchasePassView>(passes, "presenter", "view");
				Game.RunUntil(() => Game.Get<Text>(view, "goldPassPrice").text != "", "the store's products");
				Tap(view.GoldPassButton);
				var caution = WaitTop<PurchasePassCautionPresenter>("the caution");
				var cautionView = Game.Get<PurchasePassCautionView>(caution, "view");
				Assert.True(Game.Get<Image>(cautionView, "titleGold").gameObject.activeSelf);
				Tap(cautionView.CloseButton);
				Game.RunUntil(() => Top<PopupPresenterBase>() == null, "the caution to close");
				// no purchase was begun: the store, which answers the frame after, says nothing
				EngineLoop.RunUntil(() => false, 10);
				Assert.Null(Top<PopupPresenterBase>());
				Assert.Empty(UnityEngine.Purchasing.BillingStandIn.ConfirmedProductIds);
			}
			finally
			{
				Game.Server.SetAnswer("purchase_pass_info", null);
			}
		}
	}
}
