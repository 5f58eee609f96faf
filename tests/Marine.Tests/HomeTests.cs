// Home, home port (town, expedition, employment, expansion), login bonus, present box.
using System;
using System.Collections.Generic;
using System.Linq;
using Marine.Menu;
using Marine.Menu.Home;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[Collection("EngineLoop")]
	public class HomeTests
	{
		/// <summary>The menu scene on show once no scene change is under way.</summary>
		static T Menu<T>(string what) where T : MenuSceneBase
		{
			// the change is over once the scene is on show, the scenes it replaced are unloaded and input is accepted
			if (!EngineLoop.RunUntil(() => !MenuManager.Instance.IsChangeScene && MenuManager.PreviousMenu is T && MenuManager.PreviousMenu.gameObject.activeInHierarchy
				&& MenuManager.LoadedScenes.All(m => m == MenuManager.PreviousMenu) && Game.AcceptsInput(), 20 * 60))
				Assert.Fail("timed out waiting for " + what + ": on " + MenuManager.PreviousMenu + " changing " + MenuManager.Instance.IsChangeScene + " loaded " + string.Join(",", MenuManager.LoadedScenes.Select(m => m.SceneName + (m ? "" : "(destroyed)"))) + " popups " + Popups());
			// The cast is safe because the wait above has just confirmed that PreviousMenu is a T.
			return (T)MenuManager.PreviousMenu;
		}

		/// <summary>
		/// Used only in failure messages, so a timeout shows what is covering the screen.
		/// </summary>
		static string Popups()
		{
			// Each open popup window is shown as its included object's name followed by all its
			// texts joined by "|". For example, a window holding texts "Error" and "OK" reads as
			// "Name[Error|OK]", and several windows are separated by commas.
			return string.Join(",", Game.Get<List<PopupWindow>>(PopupWindowManager.Instance, "popupWindowList").Select(w => Game.Get<GameObject>(w, "includedObject")).Select(o => o.name + "[" + string.Join("|", o.GetComponentsInChildren<Text>().Select(t => t.text)) + "]"));
		}

		/// <summary>Starts the game to home, or goes back home from where an earlier test left it.</summary>
		static HomeManager Home()
		{
			// StartToHome returns at once after its first run, so only the first test in the
			// process pays for the boot and the login bonus.
			Game.StartToHome();
			// Home is requested only when another menu is on show. Asking while home is already
			// showing is skipped, and Menu then returns it straight away.
			if (!(MenuManager.PreviousMenu is HomeManager)) MenuManager.ToHomeMenu();
			return Menu<HomeManager>("home");
		}

		/// <summary>From home through the footer's home port button and the port's town button to the town.</summary>
		static Marine.Menu.Home.Port.Town.TownManager Town(int townId)
		{
			var home = Home();
			// The footer's base button opens the home port, which lists the towns in its header.
			Tap(Game.Get<FooterButtonView>(Game.Get<FooterPresenter>(home, "footer"), "baseButton").NextButton);
			var port = Menu<Marine.Menu.Home.Port.HomePort.HomePortManager>("the home port");
			var towns = Game.Get<Dictionary<int, Marine.Menu.Home.Port.TownMoveButtonController>>(Game.Get<Marine.Menu.Home.Port.TownHeaderController>(port, "townHeaderController"), "townMoveButtonDict");
			// The header fills its dictionary of town buttons after the scene shows. Indexing
			// before the key exists would throw KeyNotFoundException instead of waiting.
			Game.RunUntil(() => towns.ContainsKey(townId), "the town buttons");
			Tap(Game.Get<Button>(towns[townId], "button"));
			var town = Menu<Marine.Menu.Home.Port.Town.TownManager>("the town");
			// The town's facility buttons are created after the scene appears. Waiting until their
			// count equals the town model's facility list means every button exists before callers
			// index Facilities(town).
			Game.RunUntil(() => Facilities(town).Count == SingletonClass<Marine.Menu.Home.Port.TownModel>.Instance.FacilityModelList.Count, "the town's facilities");
			return town;
		}

		/// <summary>
		/// Returns the same presenter dictionary whether given the home port or a town, since both
		/// read their buttons from a "facilityPresenter" field.
		/// </summary>
		static Dictionary<int, Marine.Menu.Home.Port.FacilityButtonPresenter> Facilities(MenuSceneBase portOrTown)
		{
			return Game.Get<Dictionary<int, Marine.Menu.Home.Port.FacilityButtonPresenter>>(Game.Get<Marine.Menu.Home.Port.FacilityPresenter>(portOrTown, "facilityPresenter"), "facilityList");
		}

		/// <summary>Taps a facility of the town and returns its information popup, of type T.</summary>
		static T FacilityInfo<T>(MenuSceneBase town, Marine.Menu.Home.Port.FacilityModel.FacilityType type) where T : Marine.Menu.Home.Port.FacilityInfomationPopupPresenterBase
		{
			// The button is looked up by the facility type's integer value, which must be a key of
			// the town's facility dictionary.
			Tap(Game.Get<Marine.Menu.Home.Port.FacilityButtonView>(Facilities(town)[(int)type], "view").FacilityButton);
			// The popup opens over the town a few frames after the tap, so the test waits for it
			// before returning the open instance.
			Game.RunUntil(() => Game.OpenPopup<T>() != null, "the information of " + type);
			return Game.OpenPopup<T>();
		}

		static Marine.Menu.Home.Port.FacilityInfomationPopupViewBase InfoView(Marine.Menu.Home.Port.FacilityInfomationPopupPresenterBase info)
		{
			// The popup's base view carries both the expansion button and the button that moves to
			// the facility's contents.
			return Game.Get<Marine.Menu.Home.Port.FacilityInfomationPopupViewBase>(info, "viewBase");
		}

		/// <summary>Closes the message popup on top with its OK button.</summary>
		static void CloseSimplePopup()
		{
			// OkButton exposes its UnityEngine.UI.Button through Button(). Waiting for the popup
			// to be gone keeps the next tap from landing while it is still closing.
			Tap(Game.Get<SimplePopupView>(Game.OpenPopup<SimplePopupPresenter>(), "view").OkButton.Button());
			Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() == null, "the message to close");
		}

		/// <summary>A tap as the player makes it (Game.Tap), then a frame.</summary>
		static void Tap(Component button)
		{
			// Game.Tap already runs a frame before tapping; the frame after it lets the click's
			// handlers start before the next step reads state.
			Game.Tap(button);
			EngineLoop.Tick();
		}

		[Fact]
		public void HomeShowsTheFlagshipBannersAndNewsAndItsFooterOpensTheMenus()
		{
			var home = Home();
			var model = SingletonClass<HomeModel>.Instance;
			// The home's ship model must display the flagship that GameModel holds, compared by
			// image id.
			Assert.Equal(GameModel.Instance.FlagShipModel.ImageId, Game.Get<int>(Game.Get<HomeShipModel>(home, "shipModel"), "currentFlagShipImageId"));
			var footer = Game.Get<FooterPresenter>(home, "footer");
			Assert.Equal(model.BannerList.Count, Game.Get<List<BannerIcon>>(footer, "banners").Count);
			// The present count label must match the home model's count, and the badge must show
			// because the player's data includes presents.
			Assert.Equal(model.PresentCount.ToString(), Game.Get<Text>(footer, "presentCountText").text);
			Assert.True(Game.Get<GameObject>(footer, "presentBadge").activeSelf);

			// the ticker runs the home's information messages
			var ticker = Game.Get<Marine.Menu.Ticker.MenuTickerView>(home.GetComponentInChildren<Marine.Menu.Ticker.MenuTicker>(), "view").Message;
			// The ticker starts with empty text, so the test waits until a message appears and
			// then expects the first of the home model's information messages.
			Game.RunUntil(() => ticker.text != "", "the ticker");
			Assert.Equal(model.InformationMessages[0], ticker.text);

			// the news button fetches the news again and lists it
			Tap(Game.Get<Button>(footer, "newsButton"));
			Game.RunUntil(() => Game.OpenPopup<NewsPopupPresenter>() != null, "the news popup");
			var news = Game.OpenPopup<NewsPopupPresenter>();
			// the list adds one panel a frame
			var panels = Game.Get<ScrollAssistant<NewsPanelPresenter>>(news, "scroll").Items;
			// Panels are added one per frame, so the list is complete only when its count reaches
			// the model's news count. The extra tick before reading titles gives the last panel
			// one more frame.
			Game.RunUntil(() => panels.Count == model.NewsCount, "the news list");
			EngineLoop.Tick();
			Assert.Equal(model.NewsList.Select(n => n.Title), panels.Select(p => Game.Get<Text>(Game.Get<NewsPanelView>(p, "view"), "title").text));
			Tap(Game.Get<NewsPopupView>(news, "view").CloseButton);
			// Closing is finished only when no popup window remains open at all.
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the news popup to close");

			// the footer's home port button opens the home port
			Tap(Game.Get<FooterButtonView>(footer, "baseButton").NextButton);
			Menu<Marine.Menu.Home.Port.HomePort.HomePortManager>("the home port");

			// the back button asks for home again; an error of level Others is shown, and home is asked again once closed
			var calls = 0;
			using (StartRuleTests.Answering(300001, "home shut", () => calls++))
			{
				Tap(Game.Get<Button>(MenuCommon.Instance, "backButton"));
				Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the error popup");
				Assert.Equal("home shut", Game.Get<SimplePopupView>(Game.OpenPopup<SimplePopupPresenter>(), "view").MainLabel.text);
				// Thirty frames pass with no condition to meet. They show that home is not
				// requested again on its own while the error popup stays open, so calls is still
				// 1.
				EngineLoop.RunUntil(() => false, 30);
				Assert.Equal(1, calls);
			}
			// The popup is closed only after the block ends, so the home request made after
			// closing gets the normal answer and is no longer counted, which the assertion below
			// checks.
			CloseSimplePopup();
			Menu<HomeManager>("home after the error");
			Assert.Equal(1, calls);
			// The test leaves the player at home for whichever test runs next.
			Home();
		}

		[Fact]
		public void TheHomePortAndATownShowTheirFacilitiesCollectMaterialsAndRebuild()
		{
			var home = Home();
			Tap(Game.Get<FooterButtonView>(Game.Get<FooterPresenter>(home, "footer"), "baseButton").NextButton);
			var port = Menu<Marine.Menu.Home.Port.HomePort.HomePortManager>("the home port");
			var portModel = SingletonClass<Marine.Menu.Home.Port.HomePortModel>.Instance;
			var facilities = Game.Get<Dictionary<int, Marine.Menu.Home.Port.FacilityButtonPresenter>>(Game.Get<Marine.Menu.Home.Port.FacilityPresenter>(port, "facilityPresenter"), "facilityList");
			// The facility buttons arrive after the scene shows. Once any exist, their keys
			// compared in sorted order must be exactly the port model's facility ids.
			Game.RunUntil(() => facilities.Count > 0, "the home port's facilities");
			Assert.Equal(portModel.FacilityModelList.Select(f => f.Id).OrderBy(i => i), facilities.Keys.OrderBy(i => i));

			// the dock's information shows the ships' limits and its four production lines, two of them unlocked
			var dock = (Marine.Menu.Home.Port.DockInfomationPopupView)InfoView(FacilityInfo<Marine.Menu.Home.Port.DockInfomationPopupPresenter>(port, Marine.Menu.Home.Port.FacilityModel.FacilityType.Dock));
			Assert.Equal(new[] { "50", "100" }, new[] { dock.FleetLvLimitText.text, dock.FleetCountLimitText.text });
			// The dock has four production-line lock icons. The first two are hidden, meaning
			// those lines are unlocked, and the last two are shown.
			Assert.Equal(new[] { false, false, true, true }, dock.ShipProductionLockIcons.Select(i => i.enabled));
			Tap(dock.CloseButton);
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the dock's information to close");

			// the header's town button for the first town opens that town
			var towns = Game.Get<Dictionary<int, Marine.Menu.Home.Port.TownMoveButtonController>>(Game.Get<Marine.Menu.Home.Port.TownHeaderController>(port, "townHeaderController"), "townMoveButtonDict");
			// Key 1 is the first town, and the town model's id confirms that the town that opened
			// is town 1.
			Tap(Game.Get<Button>(towns[1], "button"));
			var town = Menu<Marine.Menu.Home.Port.Town.TownManager>("the town");
			var townModel = SingletonClass<Marine.Menu.Home.Port.TownModel>.Instance;
			Assert.Equal(1, townModel.TownId);
			facilities = Game.Get<Dictionary<int, Marine.Menu.Home.Port.FacilityButtonPresenter>>(Game.Get<Marine.Menu.Home.Port.FacilityPresenter>(town, "facilityPresenter"), "facilityList");
			Game.RunUntil(() => facilities.Count == townModel.FacilityModelList.Count, "the town's facilities");

			// the ironworks produces steel: its balloon collects what is stored
			var ironworks = townModel.FindFacilityModel((int)Marine.Menu.Home.Port.FacilityModel.FacilityType.Ironworks);
			// Collecting only makes sense if the ironworks produces and has stock waiting, so both
			// are required before the balloon is tapped.
			Assert.True(ironworks.IsProductionEnabled());
			var stored = ironworks.Production.CurrentQuantity;
			Assert.True(stored > 0);
			var balloon = Game.Get<Marine.Menu.Home.Port.FacilityButtonView>(facilities[ironworks.Id], "view").ProductionBalloon;
			Tap(Game.Get<Button>(balloon, "button"));
			var steel = ItemManager.Instance.GetItemModel(ironworks.Production.Item.Type, ironworks.Production.Item.Id);
			// Once the server's answer is applied the stored quantity drops to zero. The held
			// quantity is then read fresh from ItemManager and compared with the total the data
			// produces.
			Game.RunUntil(() => ironworks.Production.CurrentQuantity == 0, "the collected steel");
			Assert.Equal(5120, ItemManager.Instance.GetItemModel(ironworks.Production.Item.Type, ironworks.Production.Item.Id).Quantity);

			// its information popup's expansion button opens the expansion, which starts the rebuild with the
			// required materials, then goes back to the town
			Tap(Game.Get<Marine.Menu.Home.Port.FacilityButtonView>(facilities[ironworks.Id], "view").FacilityButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.ProductionInfomationPopupPresenter>() != null, "the ironworks' information");
			var info = Game.OpenPopup<Marine.Menu.Home.Port.ProductionInfomationPopupPresenter>();
			var production = (Marine.Menu.Home.Port.ProductionInfomationPopupView)InfoView(info);
			// The rate label is the production quantity followed by "/60s" (a quantity of 10 reads
			// "10/60s"), and the capacity label is the maximum quantity.
			Assert.Equal(new[] { ironworks.Production.ProductionQuantity + "/60s", ironworks.Production.MaxQuantity.ToString() }, new[] { production.ProductionValueText.text, production.MaterialMaxText.text });
			Tap(Game.Get<Marine.Menu.Home.Port.FacilityInfomationPopupViewBase>(info, "viewBase").ExpansionButton);
			var expansion = Menu<Marine.Menu.Home.Port.Expansion.ExpansionManager>("the expansion");
			Tap(Game.Get<Marine.Menu.Home.Port.Expansion.ExpansionView>(expansion, "view").ExpansionButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter>() != null, "the materials' confirmation");
			Tap(Game.Get<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupView>(Game.OpenPopup<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter>(), "view").OkButton);
			// Confirming the materials brings the game back to the town. The town is read again
			// because the scene on show may be a new instance, and its facility dictionary is
			// re-read below for the same reason.
			town = Menu<Marine.Menu.Home.Port.Town.TownManager>("the town again");
			Assert.Equal(Marine.Menu.Home.Port.FacilityModel.FacilityState.Expanding, ironworks.State);

			// a facility whose rebuild time is over finishes it when tapped: its level goes up
			facilities = Game.Get<Dictionary<int, Marine.Menu.Home.Port.FacilityButtonPresenter>>(Game.Get<Marine.Menu.Home.Port.FacilityPresenter>(town, "facilityPresenter"), "facilityList");
			Game.RunUntil(() => facilities.Count == townModel.FacilityModelList.Count, "the town's facilities again");
			var rubber = townModel.FindFacilityModel((int)Marine.Menu.Home.Port.FacilityModel.FacilityType.RubberIndustry);
			// The rubber industry's data places it past its rebuild time, so a tap completes the
			// rebuild instead of opening its information popup.
			Assert.True(rubber.IsExpansionCompleted());
			var level = rubber.Level;
			Tap(Game.Get<Marine.Menu.Home.Port.FacilityButtonView>(facilities[rubber.Id], "view").FacilityButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.Expansion.Popup.CompleteExpansionPresenter>() != null, "the completed rebuild");
			// The level goes up by exactly one and the state returns to Normal by the time the
			// completion popup appears.
			Assert.Equal(level + 1, rubber.Level);
			Assert.Equal(Marine.Menu.Home.Port.FacilityModel.FacilityState.Normal, rubber.State);
		}

		[Fact]
		public void AnExpeditionListsTheSeasReportsAFinishedPatrolAndSendsAFleet()
		{
			var town = Town(1);
			var info = FacilityInfo<Marine.Menu.Home.Port.NavalPortInfomationPopupPresenter>(town, Marine.Menu.Home.Port.FacilityModel.FacilityType.NavalPort);
			Tap(InfoView(info).MoveContentsButton);
			var expedition = Menu<Marine.Menu.Home.Port.Expedition.ExpeditionManager>("the expedition");
			var model = SingletonClass<Marine.Menu.Home.Port.Expedition.ExpeditionModel>.Instance;
			var seas = model.GetSelectedGroupModel().ExpeditionAreaList;
			// The expedition opens on group 1, and its sea buttons must appear in the same order
			// as that group's areas.
			Assert.Equal(1, model.SelectedGroupId);
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.Home.Port.Expedition.ExpeditionButton>>(Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionButtonPresenter>(expedition, "expeditionButton"), "scroll").Items;
			Assert.Equal(seas.Select(a => a.Name), buttons.Select(b => Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionButtonView>(b, "view").SeaNameText.text));

			// the second sea's patrol has finished: its report gives the rewards and frees the fleet
			var finished = seas[1];
			Assert.Equal(Marine.Menu.Home.Port.Expedition.ExpeditionState.Finished, finished.ExpeditionState);
			// Tapping a sea button selects its area right away, so SelectedAreaId can be checked
			// directly without waiting.
			Tap(Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionButtonView>(buttons[1], "view").Button);
			Assert.Equal(finished.ExpeditionId, model.SelectedAreaId);
			var footer = Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionFooterView>(Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionFooterPresenter>(expedition, "footer"), "view");
			Tap(footer.ReportButton);
			// After the report the finished sea can be sent to again, and its fleet id drops to 0.
			// The second fleet, index 1, is then no longer on an expedition.
			Game.RunUntil(() => finished.ExpeditionState == Marine.Menu.Home.Port.Expedition.ExpeditionState.Expeditable, "the report");
			Assert.Equal(0, finished.FleetId);
			Assert.False(GameModel.Instance.FleetModelList[1].Expedition.IsExpedition);
			Game.RunUntil(() => Game.OpenPopup<CommonReportPopup>() != null, "the report's rewards");
			var report = Game.OpenPopup<CommonReportPopup>();
			// The report's single-item group must list the two rewards with these quantity labels,
			// in order.
			Assert.Equal(new[] { "×300", "×200" }, Game.Get<RectTransform>(report, "singleItemGroup").GetComponentsInChildren<RewardIconSmall>().Select(i => Game.Get<RewardIconSmallView>(i, "view").RewardNum.text));
			Tap(Game.Get<Button>(report, "closeButton"));
			// The popup list is built into the failure text so a timeout shows which popup is
			// still open.
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the report to close: " + Popups());

			// the first sea: the fleet button picks a fleet (the first fleet can't go), which is sent on patrol
			Tap(Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionButtonView>(buttons[0], "view").Button);
			Assert.Equal(seas[0].ExpeditionId, model.SelectedAreaId);
			// This opens the fleet picker scene. Its expedition button sends the fleet it offers,
			// which is not the first fleet.
			Tap(footer.SelectFleetButton.Button());
			var fleets = Menu<Marine.Menu.Home.Port.Expedition.ExpeditionFleetManager>("the expedition's fleets");
			Tap(Game.Get<Marine.Menu.Home.Port.Expedition.ExpeditionFleetView>(fleets, "view").ExpeditionButton);
			Menu<Marine.Menu.Home.Port.Expedition.ExpeditionManager>("the expedition again");
			// Fleet index 1 is the one now on patrol, the same fleet the report freed earlier.
			Assert.True(GameModel.Instance.FleetModelList[1].Expedition.IsExpedition);
		}

		[Fact]
		public void TheJobCenterListsCrewForHireHiresOneAndRefreshesTheList()
		{
			var town = Town(1);
			var info = FacilityInfo<Marine.Menu.Home.Port.JobCenterInfomationPopupPresenter>(town, Marine.Menu.Home.Port.FacilityModel.FacilityType.JobCenter);
			Tap(InfoView(info).MoveContentsButton);
			var employment = Menu<Marine.Menu.Home.Port.Employment.EmploymentManager>("the employment");
			var model = SingletonClass<Marine.Menu.Home.Port.Employment.EmploymentModel>.Instance;
			var buttons = Game.Get<ScrollAssistant<CrewIconMiddle>>(Game.Get<Marine.Menu.Home.Port.Employment.EmploymentButtonPresenter>(employment, "employmentButtonPresenter"), "scroll").Items;
			// The crew buttons are filled in after the scene shows, and the data offers exactly
			// two crew members.
			Game.RunUntil(() => buttons.Count == 2, "the crew for hire");
			Assert.Equal(new[] { "Gunner Smith", "Engineer Brown" }, model.EmployableCrewList.Select(c => c.Name));

			// the player picks the first crew and hires it: it joins the player's crew and leaves the list
			var view = Game.Get<Marine.Menu.Home.Port.Employment.EmploymentView>(employment, "view");
			Tap(Game.Get<IconMiddleBaseView>(buttons[0], "view").Button);
			// Tapping an icon selects that crew's master id at once, before any hiring happens.
			Assert.Equal(model.EmployableCrewList[0].MasterId, model.SelectedCrewId);
			var owned = GameModel.Instance.CrewModelList.Count;
			Tap(view.BuyCrewButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.Employment.Popup.ConfirmBuyingCrewPopupPresenter>() != null, "the hiring's confirmation");
			Tap(Game.Get<Marine.Menu.Home.Port.Employment.Popup.ConfirmBuyingCrewPopupView>(Game.OpenPopup<Marine.Menu.Home.Port.Employment.Popup.ConfirmBuyingCrewPopupPresenter>(), "view").OkButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.Employment.Popup.CompleteEmployPopupPresenter>() != null, "the hired crew");
			// Hiring adds one crew member to the player's own list and removes the hired one from
			// the offer, leaving only the second.
			Assert.Equal(owned + 1, GameModel.Instance.CrewModelList.Count);
			Assert.Equal(new[] { "Engineer Brown" }, model.EmployableCrewList.Select(c => c.Name));
			Tap(Game.Get<Marine.Menu.Home.Port.Employment.Popup.CompleteEmployPopupView>(Game.OpenPopup<Marine.Menu.Home.Port.Employment.Popup.CompleteEmployPopupPresenter>(), "view").CloseButton);
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the popup to close: " + Popups());

			// before the list's update time, a refresh costs a ticket and gives a new list
			Tap(view.UpdateListButton);
			Game.RunUntil(() => Game.OpenPopup<UseChargeItemPopupPresenter>() != null, "the ticket's confirmation");
			Tap(Game.Get<UseChargeItemPopupView>(Game.OpenPopup<UseChargeItemPopupPresenter>(), "view").YesButton);
			// The list is replaced only after the ticket answer arrives. The test waits until it
			// again holds two entries and its first is the expected newcomer, then checks both.
			Game.RunUntil(() => model.EmployableCrewList.Count == 2 && model.EmployableCrewList[0].Name == "Navigator Sato", "the new list");
			Assert.Equal(new[] { "Navigator Sato", "Captain Ito" }, model.EmployableCrewList.Select(c => c.Name));
		}

		[Fact]
		public void ExpandingAPortFacilityUsesItsMaterialsOrShowsWhatIsLacking()
		{
			var home = Home();
			Tap(Game.Get<FooterButtonView>(Game.Get<FooterPresenter>(home, "footer"), "baseButton").NextButton);
			var port = Menu<Marine.Menu.Home.Port.HomePort.HomePortManager>("the home port");
			var portModel = SingletonClass<Marine.Menu.Home.Port.HomePortModel>.Instance;
			// The dock's and the arsenal's information popups are reached through these buttons,
			// so all of them must exist first.
			Game.RunUntil(() => Facilities(port).Count == portModel.FacilityModelList.Count, "the home port's facilities");

			// the dock's next level needs steel and wood, which the player holds: the expansion uses them
			var dock = portModel.FacilityModelList.First(f => f.Type == Marine.Menu.Home.Port.FacilityModel.FacilityType.Dock);
			var steel = ItemManager.Instance.GetItemModel(7, 1);
			// The amount the dock's next level needs of the item held in steel. After the rebuild
			// starts, the held amount must fall by exactly this much: held - needed.
			var needed = dock.Rebuild.PrimaryMaterialList.First(m => m.Id == steel.Id).Quantity;
			var held = steel.Quantity;
			Tap(InfoView(FacilityInfo<Marine.Menu.Home.Port.DockInfomationPopupPresenter>(port, dock.Type)).ExpansionButton);
			var expansion = Menu<Marine.Menu.Home.Port.Expansion.ExpansionManager>("the dock's expansion");
			var board = Game.Get<MaterialBoard>(expansion, "materialBoard");
			// The expansion screen shows one cost board per primary material of the rebuild. None
			// of them is short, so the expansion is allowed.
			Assert.Equal(dock.Rebuild.PrimaryMaterialList.Count, Game.Get<List<CostBoard>>(board, "costBoards").Count);
			Assert.False(board.IsShort);
			Tap(Game.Get<Marine.Menu.Home.Port.Expansion.ExpansionView>(expansion, "view").ExpansionButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter>() != null, "the materials' confirmation");
			Tap(Game.Get<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupView>(Game.OpenPopup<Marine.Menu.Home.Port.Expansion.Popup.ConfirmConsumeMaterialPopupPresenter>(), "view").OkButton);
			Game.RunUntil(() => dock.State == Marine.Menu.Home.Port.FacilityModel.FacilityState.Expanding, "the dock's rebuild");
			// The quantity is re-read from ItemManager rather than from the earlier steel object,
			// so the check reads the value after the rebuild.
			Assert.Equal(held - needed, ItemManager.Instance.GetItemModel(7, 1).Quantity);
			// Starting the rebuild returns to the home port. The port is read again and its
			// buttons waited for before the arsenal's facility is tapped.
			port = Menu<Marine.Menu.Home.Port.HomePort.HomePortManager>("the home port again");
			Game.RunUntil(() => Facilities(port).Count == portModel.FacilityModelList.Count, "the home port's facilities again");

			// the arsenal needs more steel than the player holds: the expansion shows what is lacking and starts nothing
			var arsenal = portModel.FacilityModelList.First(f => f.Type == Marine.Menu.Home.Port.FacilityModel.FacilityType.Arsenal);
			Tap(InfoView(FacilityInfo<Marine.Menu.Home.Port.ArsenalInfomationPopupPresenter>(port, arsenal.Type)).ExpansionButton);
			expansion = Menu<Marine.Menu.Home.Port.Expansion.ExpansionManager>("the arsenal's expansion");
			// The board reports a shortfall before any tap. The expansion button then opens the
			// lack popup instead of the confirmation.
			Assert.True(Game.Get<MaterialBoard>(expansion, "materialBoard").IsShort);
			Tap(Game.Get<Marine.Menu.Home.Port.Expansion.ExpansionView>(expansion, "view").ExpansionButton);
			Game.RunUntil(() => Game.OpenPopup<LackMaterialPopup>() != null, "the lacking materials");
			// The lack popup holds more than one MaterialBoard. The instantiated one, whose name
			// ends in "(Clone)", is the list of lacking materials, and Single fails the test if
			// there is not exactly one.
			var lacking = Game.OpenPopup<LackMaterialPopup>().GetComponentsInChildren<MaterialBoard>().Single(b => b.name.EndsWith("(Clone)"));
			// Each lacking material reads as its name label, a space, and its required-quantity
			// label. Exactly one material is lacking.
			Assert.Equal(new[] { "必要Steel 20000" }, Game.Get<List<CostBoard>>(lacking, "costBoards").Select(c => Game.Get<Text>(c, "consumeItemNameText").text + " " + Game.Get<Text>(c, "requiredItemQuantityText").text));
			// Nothing starts, so the arsenal's state stays Normal.
			Assert.Equal(Marine.Menu.Home.Port.FacilityModel.FacilityState.Normal, arsenal.State);
		}

		[Fact]
		public void TheLoginBonusShowsTodaysMonthlyTotalEventAndVipRewardsOnTheWayHome()
		{
			// LoginBonusSeen is filled only during the single trip home made by the process's
			// first StartToHome. Whichever test ran first, it records that one trip.
			Home();
			// monthly: day 3's reward, then the total for 12 days of login; the event's first day; the VIP page with
			// what rank 1 receives
			Assert.Equal(new[] {
				"popupGetPrefab x10 day 3", "popupGetTotalPrefab x50 day 12", "tap LoginBonusMonthlyPresenter",
				"popupGetPrefab x20 day 1", "tap LoginBonusEventPresenter",
				"tap LoginBonusVIPPresenter x5" }, Game.LoginBonusSeen);
			// After the trip the monthly bonus names its next reward, and the VIP bonus is marked
			// as received.
			var bonus = SingletonClass<Marine.Menu.LoginBonus.LoginBonusModelManager>.Instance;
			Assert.Equal("Ration", bonus.NormalModel.NextItem.Name);
			Assert.True(bonus.VIPModel.IsGet);
		}

		/// <summary>The server's present list: `total` presents in all, two a page, this page's described as given (the data file's presents).</summary>
		static string PresentPage(int total, params string[] descriptions)
		{
			// Reads the data file's present answer, so every other field stays as the file gives
			// it.
			var data = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "present.json")));
			var list = data["present_list"].AsArray();
			// Each description replaces the description of a clone of the file's entry at the same
			// index, so the file must hold at least as many presents as descriptions are given.
			// For example, PresentPage(3, "A", "B") lists two presents out of a total of three,
			// which makes two pages of two.
			data["present_list"] = new System.Text.Json.Nodes.JsonArray(descriptions.Select((d, i) => { var p = list[i].DeepClone(); p["description"] = d; return p; }).ToArray());
			data["total_present_quantity"] = total;
			// With two to a page, a total of 3 makes page 2 hold one present, and a total of 0
			// gives an empty list and no pages.
			data["page_quantity"] = 2;
			return data.ToJsonString();
		}

		[Fact]
		public void ThePresentBoxListsPresentsReceivesOneAndAllAndShowsTheHistory()
		{
			var home = Home();
			var calls = new List<string>();
			Game.Server.Received = (api, json) => { lock (calls) calls.Add(api + " " + json); };
			// Matching on the API name plus a space keeps "present" from also picking up
			// "present_get" and "present_history" requests.
			Func<string, string[]> sent = api => { lock (calls) return calls.Where(c => c.StartsWith(api + " ")).ToArray(); };
			// three presents, two a page
			Game.Server.SetAnswer("present", PresentPage(3, "Launch gift", "Login reward"));
			Tap(Game.Get<Button>(Game.Get<FooterPresenter>(home, "footer"), "presentButton"));
			var box = Menu<Marine.Menu.PresentBox.PresentBoxManager>("the present box");
			var presenter = Game.Get<Marine.Menu.PresentBox.PresentBoxPresenter>(box, "presentPresenter");
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.PresentBox.PresentBoxButtonPresenter>>(presenter, "scroll").Items;
			// The answer lists two presents, so the box shows two rows.
			Game.RunUntil(() => buttons.Count == 2, "the presents");
			Assert.Equal(new[] { "Launch gift", "Login reward" }, buttons.Select(b => b.Model.PresentDescription));

			// one present: tapping it receives it
			var model = Game.Get<Marine.Menu.PresentBox.PresentBoxModel>(box, "model");
			Tap(buttons[0].Button);
			Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the received present");
			Assert.Equal(1, model.ReceiveCount);
			// Receiving applies the present to the player's items. The ingot total this data leads
			// to is 1300.
			Assert.Equal(1300, ItemManager.Instance.GetItemQuantity(ImportantItem.IngotTotal));
			CloseSimplePopup();

			// the receive-all button receives the page's presents
			var view = Game.Get<Marine.Menu.PresentBox.PresentBoxView>(presenter, "view");
			Assert.True(view.PageGetButton.Enable);
			Tap(view.PageGetButton.Button());
			Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the received presents");
			// Receive-all counts every present on the page, so the receive count equals the number
			// of rows.
			Assert.Equal(buttons.Count, model.ReceiveCount);
			CloseSimplePopup();

			// the next page asks the server for page 2 and shows its present; back on page 1, which the server now
			// says is empty, the receive-all button only warns
			var shown = new Func<string[]>(() => buttons.Where(b => b.transform.parent.gameObject.activeSelf).Select(b => b.Model.PresentDescription).ToArray());
			// (the box loads its page on opening and again after each receiving)
			Game.RunUntil(() => sent("present").Length == 3 && !NetworkManager.IsLoading, "the page reloaded after receiving");
			Assert.True(view.PageNextButton.gameObject.activeSelf);
			Assert.False(view.PageBackButton.gameObject.activeSelf);
			Game.Server.SetAnswer("present", PresentPage(3, "Event gift"));
			Tap(view.PageNextButton);
			Game.RunUntil(() => shown().SequenceEqual(new[] { "Event gift" }), "page 2");
			// The request body carries the page number, so the latest present request must ask for
			// page 2.
			Assert.Contains("\"page\":2", sent("present").Last());
			// Page 2 is the last of the two pages, so its next button hides.
			Assert.False(view.PageNextButton.gameObject.activeSelf);
			Game.Server.SetAnswer("present", PresentPage(0));
			Tap(view.PageBackButton);
			Game.RunUntil(() => shown().Length == 0, "page 1");
			Assert.Contains("\"page\":1", sent("present").Last());
			// With an empty answer the box shows its empty text, and receive-all turns off its own
			// Enable flag.
			Assert.True(Game.Get<Text>(view, "emptyText").gameObject.activeSelf);
			Assert.False(view.PageGetButton.Enable);
			// The number of receive requests sent so far, so the check below can show that the tap
			// sent none.
			var received = sent("present_get").Length;
			// (the button takes one tap in half a second)
			EngineLoop.RunUntil(() => false, 35);
			Tap(view.PageGetButton.Button());
			Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the warning");
			Assert.Equal(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PresentBox.GetButtonWarningText), Game.Get<SimplePopupView>(Game.OpenPopup<SimplePopupPresenter>(), "view").MainLabel.text);
			CloseSimplePopup();
			// The warning is all that happens: no receive request reaches the server.
			Assert.Equal(received, sent("present_get").Length);

			// the history tab lists what was received: three entries, fifty a page (not the presents' two), so one page
			var historyData = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "present_history.json")));
			var entry = historyData["history_list"][0];
			// Three copies of the file's first history entry, with a total of 3, fit on one
			// history page of fifty, so the history shows no next button.
			historyData["history_list"] = new System.Text.Json.Nodes.JsonArray(entry.DeepClone(), entry.DeepClone(), entry.DeepClone());
			historyData["total_history_quantity"] = 3;
			Game.Server.SetAnswer("present_history", historyData.ToJsonString());
			var tabs = Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(box, "tabManager"), "tabDataList");
			// The second tab is the history. It loads through its own presenter and scroll,
			// separately from the present list.
			Tap(tabs[1].tabButton.Button);
			var historyPresenter = Game.Get<Marine.Menu.PresentBox.PresentBoxHistoryPresenter>(box, "historyPresenter");
			var history = Game.Get<ScrollAssistant<Marine.Menu.PresentBox.PresentBoxButtonPresenter>>(historyPresenter, "scroll").Items;
			Game.RunUntil(() => history.Count == 3, "the history");
			Assert.Equal("Maintenance compensation", model.HistoryList[0].PresentDescription);
			Assert.False(Game.Get<Marine.Menu.PresentBox.PresentBoxHistoryView>(historyPresenter, "view").PageNextButton.gameObject.activeSelf);
			Game.Server.SetAnswer("present_history", null);
			Game.Server.Received = null;
			Game.Server.SetAnswer("present", null);
		}

		[Fact]
		public void ThePresentBoxAfterTheHistoryPagesByThePresentsLeft()
		{
			var home = Home();
			var calls = new List<string>();
			Game.Server.Received = (api, json) => { lock (calls) calls.Add(api + " " + json); };
			// three presents, two a page: page 2 holds one
			Game.Server.SetAnswer("present", PresentPage(3, "Launch gift", "Login reward"));
			Tap(Game.Get<Button>(Game.Get<FooterPresenter>(home, "footer"), "presentButton"));
			var box = Menu<Marine.Menu.PresentBox.PresentBoxManager>("the present box");
			var presenter = Game.Get<Marine.Menu.PresentBox.PresentBoxPresenter>(box, "presentPresenter");
			var buttons = Game.Get<ScrollAssistant<Marine.Menu.PresentBox.PresentBoxButtonPresenter>>(presenter, "scroll").Items;
			Game.RunUntil(() => buttons.Count == 2, "the presents");
			var view = Game.Get<Marine.Menu.PresentBox.PresentBoxView>(presenter, "view");
			// The answer for page 2 lists one present out of three, so the second row hides and
			// the first shows that present.
			Game.Server.SetAnswer("present", PresentPage(3, "Event gift"));
			Tap(view.PageNextButton);
			Game.RunUntil(() => !buttons[1].transform.parent.gameObject.activeSelf && buttons[0].Model.PresentDescription == "Event gift", "page 2");

			// the history, nine received, then back to the presents, where page 2's present is received: one page of two is left
			var history = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "present_history.json")));
			// Only the total changes to nine. The history list is left as the file gives it, and
			// the test waits for exactly one row.
			history["total_history_quantity"] = 9;
			Game.Server.SetAnswer("present_history", history.ToJsonString());
			var tabs = Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(box, "tabManager"), "tabDataList");
			Tap(tabs[1].tabButton.Button);
			var historyRows = Game.Get<ScrollAssistant<Marine.Menu.PresentBox.PresentBoxButtonPresenter>>(Game.Get<Marine.Menu.PresentBox.PresentBoxHistoryPresenter>(box, "historyPresenter"), "scroll").Items;
			Game.RunUntil(() => historyRows.Count == 1, "the history");
			Game.Server.SetAnswer("present_history", null);
			Tap(tabs[0].tabButton.Button);
			// As above, more than half a second passes so the present button accepts the next tap.
			EngineLoop.RunUntil(() => false, 35);
			// This answer applies to the reload after receiving: two presents in all, which fit on
			// one page of two.
			Game.Server.SetAnswer("present", PresentPage(2, "Launch gift", "Login reward"));
			Tap(buttons[0].Button);
			Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the received present");
			CloseSimplePopup();
			// Three present requests in all: the box opening, page 2, and the reload after
			// receiving. Switching back from the history tab added none.
			Game.RunUntil(() => { lock (calls) return calls.Count(c => c.StartsWith("present ")) == 3; } , "the page reloaded after receiving");
			// The reload asks for page 1 rather than page 2. With one of the three presents
			// received, the two left fit on one page, so page 2 no longer exists.
			lock (calls) Assert.Contains("\"page\":1", calls.Last(c => c.StartsWith("present ")));
			Game.Server.Received = null;
			Game.Server.SetAnswer("present", null);
		}
	}
}
