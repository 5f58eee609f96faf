// Fleet and collection: each job goes from home through the footer's fleet button (or the sub menu's
// collection), taps through the scenes' buttons and list items, lets the server stand-in answer, and checks
// what the game's models and views computed. Each test starts at home with the player's data loaded afresh
// (GameModel.LoadData, as the game reloads it after an error), so the tests don't depend on their order.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;
using Marine.Menu.Fleet;
using Xunit;

namespace Marine.Tests
{
	/// <summary>
	/// Drives the game's fleet, sell and collection menus as a player would, then checks the
	/// requests sent and the models and texts that result. Begin brings up home with fresh data and
	/// starts recording every request Game.Server receives into calls. Sent reads those requests
	/// back by api, and End stops the recording and clears the answers the tests set. Moves go
	/// through Tap, which spaces out repeated taps of one button, and through At or Settle, which
	/// wait until a scene has held still for 30 ticks in a row. Every test calls End in a finally,
	/// so a failing assert still leaves Game.Server with no recorder and no set answers for the
	/// next test.
	/// </summary>
	[Collection("EngineLoop")]
	public class FleetTests
	{
		/// <summary>
		/// Each request Game.Server receives after Begin, stored as the api name, a space and the
		/// JSON body; Sent splits the two apart again. The Received callback adds to it and Sent
		/// reads it, and both do so under a lock on the list.
		/// </summary>
		readonly List<string> calls = new List<string>();

		/// <summary>At home, with the player's data loaded afresh from the server; the server's calls recorded from here.</summary>
		void Begin()
		{
			// If StartToHome leaves some other menu showing, the block below finishes any scene
			// change under way, asks for home and waits for it to settle.
			Game.StartToHome();
			if (!(MenuManager.PreviousMenu is Marine.Menu.Home.HomeManager))
			{
				// ToHomeMenu is asked for only once no scene change is running, so it isn't issued
				// in the middle of one.
				Game.RunUntil(() => !MenuManager.Instance.IsChangeScene, "the scene change");
				MenuManager.ToHomeMenu();
				Settle(() => MenuManager.PreviousMenu is Marine.Menu.Home.HomeManager, "home");
			}
			var loaded = false;
			// LoadData reports through its callback, and RunUntil ticks the game until the flag is
			// set; every test thus starts from the same fleets, ships, crew, parts and item
			// counts, whatever an earlier test changed.
			GameModel.Instance.LoadData(() => loaded = true);
			Game.RunUntil(() => loaded, "the player's data");
			// Recording starts only after the load, so requests made while loading never appear in
			// Sent and a test's Single() counts only the requests the test itself caused.
			Game.Server.Received = (api, json) => { lock (calls) calls.Add(api + " " + json); };
		}

		void End()
		{
			Game.Server.Received = null;
			// These are the four apis whose answers the tests set with SetAnswer; each is set to
			// null so an answer given for one test's swap or removal isn't left for the next test.
			foreach (var api in new[] { "fleet_update", "ship_lock_update", "fleet_crew_update", "fleet_parts_update" }) Game.Server.SetAnswer(api, null);
		}

		/// <summary>The requests of `api` sent since Begin.</summary>
		List<string> Sent(string api)
		{
			// The match takes the api plus a space, so Sent("ship_lock") would not pick up
			// "ship_lock_update {...}"; Substring then drops the name and the space and leaves
			// only the JSON body.
			lock (calls) return calls.Where(c => c.StartsWith(api + " ")).Select(c => c.Substring(api.Length + 1)).ToList();
		}

		/// <summary>Waits until the menu shows the scene `name` with its transition and board animations over (half a
		/// second on end, as a player sees the screen before tapping).</summary>
		static T At<T>(string name) where T : MenuSceneBase
		{
			// The cast to T throws if the scene with that name is run by another manager type, so
			// T and name must belong together.
			Settle(() => MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == name, name);
			return (T)MenuManager.PreviousMenu;
		}

		static void Settle(Func<bool> at, string name)
		{
			// settled counts ticks in a row on which no scene change, no transition and a true
			// `at` hold together; one failing tick resets it to 0. For example, 29 good ticks
			// followed by a transition starting give 0 again, and the wait passes only on the 30th
			// good tick in a row. 1200 is the limit handed to EngineLoop.RunUntil, and on timing
			// out the failure message lists the current and next scene, both flags, and the
			// non-empty texts (inactive ones too) of each popup presenter inside a PopupWindow.
			var settled = 0;
			if (!EngineLoop.RunUntil(() => (settled = !MenuManager.Instance.IsChangeScene && at() && !TransitionManager.IsTransition ? settled + 1 : 0) >= 30, 1200))
				Assert.Fail("timed out waiting for " + name + ": on " + MenuManager.PreviousMenu?.SceneName + " next " + MenuManager.Instance.NextMenu?.SceneName + " changing " + MenuManager.Instance.IsChangeScene + " transition " + TransitionManager.IsTransition + ", popups: " + string.Join(", ",
					UnityEngine.Object.FindObjectsOfType<PopupPresenterBase>().Where(p => p.GetComponentInParent<Marine.PopupWindow>() != null)
						.Select(p => p.GetType().Name + " " + string.Join("/", p.GetComponentsInChildren<Text>(true).Select(t => t.text).Where(t => !string.IsNullOrEmpty(t))))));
		}

		/// <summary>
		/// The time of each button's last tap. The field is static, so a button tapped in an
		/// earlier test of this class also gets the wait.
		/// </summary>
		static readonly Dictionary<Button, float> tapped = new Dictionary<Button, float>();

		/// <summary>A player's tap (Game.Tap), then a frame. The game's buttons drop a repeated tap within half a second, so a
		/// second tap of a button waits for that.</summary>
		static void Tap(Button button)
		{
			float last;
			// The wait runs until 0.55 s have passed since the last tap, just over the half second
			// the buttons ignore. 60 is RunUntil's limit, and its result is not checked, so the
			// tap goes ahead either way.
			if (tapped.TryGetValue(button, out last)) EngineLoop.RunUntil(() => Time.realtimeSinceStartup - last > 0.55f, 60);
			Game.Tap(button);
			// The time is taken after the tap, so the next wait is measured from when this tap was
			// actually made.
			tapped[button] = Time.realtimeSinceStartup;
			// One tick lets the tap's handlers run before the caller checks models or looks for
			// the next scene.
			EngineLoop.Tick();
		}

		/// <summary>Taps the header's back button.</summary>
		static void Back()
		{
			// The back button is read from MenuCommon on every call, so it works from whichever
			// scene is showing.
			Tap(Game.Get<Button>(MenuCommon.Instance, "backButton"));
		}

		/// <summary>Taps "yes" on the open yes/no popup.</summary>
		static void Yes()
		{
			// The popup is opened by the game in response to an earlier tap, so the code waits for
			// it to exist before reading its view's YesButton.
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Popup.SimpleYesNoPopupPresenter>() != null, "the yes/no popup");
			Tap(Game.Get<Marine.Menu.Popup.SimpleYesNoPopupView>(Game.OpenPopup<Marine.Menu.Popup.SimpleYesNoPopupPresenter>(), "view").YesButton);
		}

		/// <summary>The name a middle icon (ship, crew, parts) shows.</summary>
		static string NameOf(IconMiddleBase icon)
		{
			// BaseView is a non-public instance property, read by reflection on the icon's runtime
			// type; if a type has no such property, GetProperty returns null and the GetValue call
			// throws.
			var view = (IconMiddleBaseView)icon.GetType().GetProperty("BaseView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(icon);
			return Game.Get<Text>(view, "iconName").text;
		}

		/// <summary>
		/// Reads the same BaseView by reflection to reach the view's Button, which is what a
		/// player's tap on the icon hits.
		/// </summary>
		static Button ButtonOf(IconMiddleBase icon)
		{
			var view = (IconMiddleBaseView)icon.GetType().GetProperty("BaseView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(icon);
			return view.Button;
		}

		/// <summary>The items of a presenter's scroll list, once it has built `count` of them.</summary>
		static List<T> Items<T>(object presenter, int count) where T : MonoBehaviour
		{
			// The list fills over frames, so this waits until at least `count` items exist and
			// returns the live list, which may hold more; callers that need an exact number assert
			// it themselves.
			var scroll = Game.Get<ScrollAssistant<T>>(presenter, "scroll");
			Game.RunUntil(() => scroll.Items.Count >= count, count + " list items");
			return scroll.Items;
		}

		/// <summary>
		/// Through a list's sort button and its popup: the sort `sort` in order `order`, and when `row` is given, that
		/// filter row narrowed to the button `only` (its 1-based id; rarity buttons run from the highest down).
		/// </summary>
		static void SortAndFilter<T>(object presenter, SortType sort, SortingOrderType order, FilterType? row = null, int only = 0) where T : ListFilterPopupPresenterBase
		{
			// The sort status button opens the popup of type T; the sort, the order and the filter
			// row are then chosen in that order, and OK applies all of them at once.
			Tap(Game.Get<SortButtonStatus>(presenter, "sortStatus").Button);
			Game.RunUntil(() => Game.OpenPopup<T>() != null, "the sort and filter popup");
			var popup = Game.OpenPopup<T>();
			// Sort, order and filter entries are presenters, and the tap goes to the Button of
			// each one's view.
			Func<ListFilterButtonPresenter, Button> button = b => Game.Get<ListFilterButtonView>(b, "view").Button;
			// Single throws unless exactly one sort button has that SortType, and the same holds
			// for the order button below.
			Tap(button(Game.Get<ListFilterPopupPresenterBase.SortButton[]>(popup, "sortButtons").Single(b => b.SortType == sort).Button));
			Tap(button(Game.Get<SortingOrderData[]>(popup, "sortingOrderButtons").Single(b => b.type == order).button));
			if (row != null)
			{
				// (int)row indexes both filterAllButtons and filterButtons, so FilterType's values
				// must match the popup's rows. `only` is 1-based: only = 1 taps buttons[0], and a
				// row given with only left at 0 would index -1 and throw.
				Tap(Game.Get<Button[]>(popup, "filterAllButtons")[(int)row]);  // all of the row off
				Tap(button(Game.Get<ListFilterPopupPresenterBase.FilterButton[]>(popup, "filterButtons")[(int)row].buttons[only - 1]));
			}
			// The code waits for the popup to close so that the caller's Items reads the list
			// rebuilt for the new sort and filter.
			Tap(Game.Get<ListFilterPopupView>(popup, "view").OkButton);
			Game.RunUntil(() => Game.OpenPopup<T>() == null, "the popup to close");
		}

		/// <summary>Closes the open popup of type T through the button `close` of its view.</summary>
		static void Close<T>(Func<T, Button> close) where T : Component
		{
			Tap(close(Game.OpenPopup<T>()));
			// RunUntil fails with the popup type's name in the message if the popup stays open.
			Game.RunUntil(() => Game.OpenPopup<T>() == null, typeof(T).Name + " to close");
		}

		/// <summary>From home through the footer's fleet button to the fleet top.</summary>
		static Marine.Menu.Fleet.Top.FleetTopView FleetTop()
		{
			// Home must be the menu showing; the cast throws otherwise, and the test's Begin
			// provides that.
			var home = (Marine.Menu.Home.HomeManager)MenuManager.PreviousMenu;
			Tap(Game.Get<Marine.Menu.Home.FooterButtonView>(Game.Get<object>(home, "footer"), "fleetButton").NextButton);
			var top = At<Marine.Menu.Fleet.Top.FleetTopManager>(SceneNames.FleetTop);
			// The fleet top's view is reached through the manager's topPresenter; the tests tap
			// its edit, list and sell buttons.
			return Game.Get<Marine.Menu.Fleet.Top.FleetTopView>(Game.Get<object>(top, "topPresenter"), "view");
		}

		/// <summary>
		/// First throws if the player has no fleet with that id.
		/// </summary>
		static FleetModel Fleet(int id) { return GameModel.Instance.FleetModelList.First(f => f.Id == id); }

		[Fact]
		public void FleetEditChoosesAFleetPutsShipsInAndOutSetsCrewPartsAndFormationAppliesTheRecommendedFleetAndReleasesOne()
		{
			Begin();
			try
			{
				Tap(FleetTop().FleetEditButton);
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				// This is a lambda rather than a value because the fleet edit scene is shown again
				// after each sub scene, and each call reads the presenter from whichever manager
				// is showing now.
				Func<Marine.Menu.Fleet.Edit.FleetEditPresenter> edit = () => Game.Get<Marine.Menu.Fleet.Edit.FleetEditPresenter>(MenuManager.PreviousMenu, "fleetEditPresenter");
				Func<string> cost = () => Game.Get<Marine.Menu.Fleet.Edit.FleetEditView>(edit(), "view").Cost.text;
				// The keys are 0-based slot numbers, so slot(3) is the fleet's fourth slot.
				Func<int, Button> slot = i => ButtonOf(Game.Get<Dictionary<int, ShipIconMiddle>>(edit(), "shipButton")[i]);
				Assert.Equal(1, FleetModelManager.Instance.CurrentFleet.Id);
				Assert.Equal("12", cost());  // ships 1001, 1002, 1003 cost 3 + 4 + 5

				// choose fleet 2 and release it
				var fleets = Items<FleetButton>(edit(), 3);
				// fleets[1] is the second fleet button: it makes fleet 2 current and moves the
				// sally's 0-based CurrentFleetIndex to 1.
				Tap(Game.Get<FleetButtonView>(fleets[1], "view").Button);
				Assert.Equal(2, FleetModelManager.Instance.CurrentFleet.Id);
				Assert.Equal(1, Marine.Menu.Sally.SallyModelManager.Instance.CurrentFleetIndex);
				// Fleet 2's cost of 6 is that of ship 1004, which later adds 6 to fleet 1's 12.
				Assert.Equal("6", cost());
				Tap(Game.Get<Marine.Menu.Fleet.Edit.FleetEditView>(edit(), "view").BreakUpButton.Button());
				Yes();
				// The wait covers both the request and the model, since the fleet is emptied only
				// once the yes tap's request has been answered.
				Game.RunUntil(() => Sent("fleet_release").Count == 1 && Fleet(2).ShipIds.Length == 0, "the fleet's release");
				Assert.Contains("\"fleet_id\":2", Sent("fleet_release").Single());
				Assert.Equal(0, GameModel.Instance.ShipModelList[1004].FleetId);
				// With the fleet released its ships are in no fleet, so the cost text drops from 6
				// to 0.
				Assert.Equal("0", cost());

				// back on fleet 1, put ship 1004 (now in no fleet) into its fourth slot
				Tap(Game.Get<FleetButtonView>(fleets[0], "view").Button);
				Assert.Equal(1, FleetModelManager.Instance.CurrentFleet.Id);
				// Fleet 1 holds three ships, so slot(3) is empty here.
				Tap(slot(3));
				var select = At<Marine.Menu.Fleet.Select.FleetShipSelectManager>(SceneNames.FleetShipSelect);
				var selectPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectPresenter>(select, "shipSelectPresenter");
				// with an empty slot the list leaves out the ships of this fleet: 1004 and 1005 are left
				var items = Items<ShipIconMiddle>(selectPresenter, 2);
				Assert.Equal(2, items.Count);
				Tap(ButtonOf(items.Single(i => NameOf(i) == "Battleship D")));
				// Assign means the ship picked goes into the slot; it is chosen because the slot
				// is empty and 1004 belongs to no fleet.
				Assert.Equal(1004, FleetModelManager.Instance.AfterShip.Id);
				Assert.Equal(FleetModelManager.SelectStatus.Assign, FleetModelManager.Instance.ShipStatus);
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectView>(selectPresenter, "view").OkButton.Button());
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				// Single holds because this is the first fleet_update since Begin.
				var sent = Sent("fleet_update").Single();
				Assert.Contains("\"fleet_id\":1", sent);
				Assert.Contains("\"ship_id\":1004", sent);
				Assert.Equal(new long[] { 1001, 1002, 1003, 1004 }, Fleet(1).ShipIds);
				Assert.Equal(1, GameModel.Instance.ShipModelList[1004].FleetId);
				// 18 = 12 + 6, where 6 is ship 1004's cost seen in fleet 2 earlier.
				Assert.Equal("18", cost());

				// take it out again: its slot's list starts with it, so the choice is "remove", asked for once more
				Game.Server.SetAnswer("fleet_update", "{\"before_fleet\":{\"id\":1,\"ship_ids\":[1001,1002,1003,1004]},\"after_fleet\":{\"id\":1,\"ship_ids\":[1001,1002,1003]}}");
				Tap(slot(3));
				select = At<Marine.Menu.Fleet.Select.FleetShipSelectManager>(SceneNames.FleetShipSelect);
				selectPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectPresenter>(select, "shipSelectPresenter");
				// Now that the slot holds a ship the list has all five ships and starts with the
				// slot's own, which is why AfterShip is already 1004 before any tap.
				Items<ShipIconMiddle>(selectPresenter, 5);
				Assert.Equal(1004, FleetModelManager.Instance.AfterShip.Id);
				// Release is chosen because the ship picked is the one the slot already holds; OK
				// then asks for confirmation, answered by Yes.
				Assert.Equal(FleetModelManager.SelectStatus.Release, FleetModelManager.Instance.ShipStatus);
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectView>(selectPresenter, "view").OkButton.Button());
				Yes();
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				// Last rather than Single, since fleet_update has now been sent twice; the removal
				// sends ship_id 0.
				Assert.Contains("\"ship_id\":0", Sent("fleet_update").Last());
				Assert.Equal(new long[] { 1001, 1002, 1003 }, Fleet(1).ShipIds);
				Assert.Equal(0, GameModel.Instance.ShipModelList[1004].FleetId);
				Assert.Equal("12", cost());

				// the formation: the second tab, then OK
				Tap(Game.Get<Button>(Game.Get<FormationIcon>(edit(), "formationIcon"), "button"));
				var formation = At<Marine.Menu.Fleet.Formation.FleetFormationManager>(SceneNames.FleetFormation);
				var formationPresenter = Game.Get<object>(formation, "fleetFormationPresenter");
				// The formation scene's tabs come from its TabManager; the test expects two of
				// them.
				var tabs = Game.Get<List<TabManager.TabData>>(Game.Get<TabManager>(formationPresenter, "tabManager"), "tabDataList");
				Assert.Equal(2, tabs.Count);
				// tabs[1] is the second tab, which sets CurrentFormationId to 2, while OK sends it
				// and stores it on fleet 1.
				Tap(tabs[1].tabButton.Button);
				Assert.Equal(2, Marine.Menu.Sally.SallyModelManager.Instance.CurrentFormationId);
				Tap(Game.Get<Marine.Menu.Sally.Formation.FormationView>(formationPresenter, "view").OkButton);
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				Assert.Contains("\"formation_id\":2", Sent("fleet_formation_update").Single());
				Assert.Equal(2, Fleet(1).FormationId);

				// crew and parts on ship 1003 (third slot): crew 2004 into its first crew slot, parts 3004 into its first parts slot
				Tap(Game.Get<List<ShipEditButton>>(edit(), "shipEditButton")[2].Button);
				var shipEdit = At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				Assert.Equal(1003, FleetModelManager.Instance.CurrentShip.Id);
				var shipEditView = Game.Get<Marine.Menu.Fleet.Edit.FleetShipEditView>(Game.Get<object>(shipEdit, "shipEditPresenter"), "view");
				// crewIconList is keyed by crew slot; key 0 is the ship's first crew slot.
				var crewSlot = Game.Get<Dictionary<int, FleetCrewIconMini>>(shipEditView.CrewDetailInfo, "crewIconList")[0];
				Tap(Game.Get<IconMiniButtonView>(crewSlot, "view").Button);
				var crewSelect = At<Marine.Menu.Fleet.Select.FleetCrewSelectManager>(SceneNames.FleetCrewSelect);
				var crewPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetCrewSelectPresenter>(crewSelect, "crewSelectPresenter");
				// All four crew members of the player are listed.
				var crews = Items<CrewIconMiddle>(crewPresenter, 4);
				Tap(ButtonOf(crews.Single(i => NameOf(i) == "Engineer Brown")));
				Assert.Equal(2004, FleetModelManager.Instance.AfterCrew.Id);
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetCrewSelectView>(crewPresenter, "view").OkButton.Button());
				// Returning from crew select enters the ship edit scene again, so the manager and,
				// below, the view are fetched anew rather than reused.
				shipEdit = At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				Assert.Contains("\"crew_id\":2004", Sent("fleet_crew_update").Single());
				// Ship 1003 has three crew slots; only the first is filled, with 2004, and 2004's
				// ShipId points back at the ship.
				Assert.Equal(new long[] { 2004, 0, 0 }, GameModel.Instance.ShipModelList[1003].CrewIds);
				Assert.Equal(1003, GameModel.Instance.CrewModelList[2004].ShipId);

				shipEditView = Game.Get<Marine.Menu.Fleet.Edit.FleetShipEditView>(Game.Get<object>(shipEdit, "shipEditPresenter"), "view");
				// partsIconList is keyed by parts slot, and key 0 is the first parts slot.
				var partsSlot = Game.Get<Dictionary<int, FleetPartsIconMini>>(shipEditView.PartsDetailInfo, "partsIconList")[0];
				Tap(Game.Get<IconMiniButtonView>(partsSlot, "view").Button);
				var partsSelect = At<Marine.Menu.Fleet.Select.FleetPartsSelectManager>(SceneNames.FleetPartsSelect);
				var partsPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetPartsSelectPresenter>(partsSelect, "partsSelectPresenter");
				// All four parts of the player are listed.
				var parts = Items<PartsIconMiddle>(partsPresenter, 4);
				Tap(ButtonOf(parts.Single(i => NameOf(i) == "35.6cm Gun")));
				Assert.Equal(3004, FleetModelManager.Instance.AfterParts.Id);
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetPartsSelectView>(partsPresenter, "view").OkButton.Button());
				At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				Assert.Contains("\"parts_id\":3004", Sent("fleet_parts_update").Single());
				Assert.Equal(new long[] { 3004, 0, 0 }, GameModel.Instance.ShipModelList[1003].PartsIds);
				Assert.Equal(1003, GameModel.Instance.PartsModelList[3004].ShipId);

				// back to the fleet, and its recommended fleet: the popup's OK, then the proposal applied
				Back();
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				Tap(Game.Get<Marine.Menu.Fleet.Edit.FleetEditView>(edit(), "view").AutoFleetButton.Button());
				// The auto fleet button first opens a popup, and its OK leads on to the proposal
				// scene.
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.AutoFleetOrganizationPopupPresenter>() != null, "the recommended fleet's popup");
				Tap(Game.OpenPopup<Marine.Menu.Fleet.Popup.AutoFleetOrganizationPopupPresenter>().View.OkButton.Button());
				var auto = At<Marine.Menu.Fleet.Edit.FleetAutoFleetManager>(SceneNames.FleetAutoFleet);
				// The proposal is read before OK, so the request can be compared with the ship ids
				// the scene proposed.
				var proposal = FleetModelManager.Instance.CurrentRecomendedFleet.ShipIds;
				Tap(Game.Get<Marine.Menu.Fleet.Edit.FleetAutoFleetView>(Game.Get<object>(auto, "autoFleetPresenter"), "view").OkButton);
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				// string.Join with "," builds the array exactly as it appears in the JSON body,
				// for example "[1004,1003,1002,1001]".
				Assert.Contains("\"ship_ids\":[" + string.Join(",", proposal) + "]", Sent("fleet_recommended_apply").Single());
				// The proposed order becomes fleet 1's ship order, and ship 1004, in no fleet
				// since the removal above, is back in fleet 1.
				Assert.Equal(new long[] { 1004, 1003, 1002, 1001 }, Fleet(1).ShipIds);
				Assert.Equal(1, GameModel.Instance.ShipModelList[1004].FleetId);
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void ListsSortAndFilterShowDetailsLockAndUnlockAndRenameAShip()
		{
			Begin();
			try
			{
				Tap(FleetTop().FleetListButton);
				var ships = At<Marine.Menu.Fleet.List.FleetShipListManager>(SceneNames.FleetShipList);
				var shipList = Game.Get<Marine.Menu.Fleet.List.FleetShipListPresenter>(ships, "shipListPresenter");
				var items = Items<ShipIconMiddle>(shipList, 5);
				// ownedNum shows the number of ships listed, 5 before any filter.
				Assert.Equal("5", Game.Get<Text>(Game.Get<Marine.Menu.Fleet.List.FleetListView>(shipList, "view"), "ownedNum").text);

				// a ship's details: lock it, unlock it, rename it (leading spaces dropped); its list item follows on closing
				Tap(ButtonOf(items.Single(i => NameOf(i) == "Light Cruiser B")));
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Popup.DetailShipPopupPresenter>() != null, "the ship's details");
				var detail = Game.Get<Marine.Menu.Popup.DetailShipPopupView>(Game.OpenPopup<Marine.Menu.Popup.DetailShipPopupPresenter>(), "view");
				// Light Cruiser B is ship 1002, whose model is watched below.
				var ship = GameModel.Instance.ShipModelList[1002];
				Tap(detail.LockButton);
				// The first tap sends is_lock 1 and the model becomes locked.
				Game.RunUntil(() => ship.IsLock, "the lock");
				Assert.Contains("\"is_lock\":1", Sent("ship_lock_update").Single());
				// Before the second tap the answer is set to is_lock false; the unlock is then
				// checked both on the model and in the request's is_lock 0.
				Game.Server.SetAnswer("ship_lock_update", "{\"is_lock\":false}");
				Tap(detail.LockButton);
				Game.RunUntil(() => !ship.IsLock, "the unlock");
				Assert.Contains("\"is_lock\":0", Sent("ship_lock_update").Last());
				detail.NameInputField.text = "  Swift";
				// Setting text on the InputField doesn't raise onEndEdit, so the event is invoked
				// as a player's end of editing would raise it. "  Swift" comes back as "Swift"
				// both in the request and in the field.
				detail.NameInputField.onEndEdit.Invoke(detail.NameInputField.text);
				Game.RunUntil(() => ship.Name == "Swift", "the new name");
				Assert.Contains("\"name\":\"Swift\"", Sent("ship_rename").Single());
				Assert.Equal("Swift", detail.NameInputField.text);
				Close<Marine.Menu.Popup.DetailShipPopupPresenter>(p => Game.Get<Marine.Menu.Popup.DetailShipPopupView>(p, "view").CloseButton);
				// items is the live list of the ship list, so after the popup closes the same item
				// shows the new name.
				Assert.Contains(items, i => NameOf(i) == "Swift");

				// by level, ascending (the ships in fleets first), then only destroyers (ship category 5)
				SortAndFilter<ShipListFilterPopupPresenter>(shipList, SortType.Level, SortingOrderType.Ascending);
				items = Items<ShipIconMiddle>(shipList, 5);
				// Ascending by level gives 8, 10, 12, 15 for the four ships in fleets, and the
				// Lv.1 ship, in no fleet, comes after them.
				Assert.Equal(new[] { "Lv.8", "Lv.10", "Lv.12", "Lv.15", "Lv.1" }, items.Select(i => Game.Get<Text>(Game.Get<object>(i, "view"), "level").text));
				// This time the order is descending, narrowed to type button 5; the two destroyers
				// are Lv.12 and Lv.1, and the Lv.1 ship still comes last.
				SortAndFilter<ShipListFilterPopupPresenter>(shipList, SortType.Level, SortingOrderType.Descending, FilterType.Type, 5);
				items = Items<ShipIconMiddle>(shipList, 2);
				Assert.Equal(new[] { "Lv.12", "Lv.1" }, items.Select(i => Game.Get<Text>(Game.Get<object>(i, "view"), "level").text));
				// ownedNum follows the filter, from 5 down to 2.
				Assert.Equal("2", Game.Get<Text>(Game.Get<Marine.Menu.Fleet.List.FleetListView>(shipList, "view"), "ownedNum").text);

				// the crew: only those of country 1 (both on ships), by rarity; a crew member's details lock it
				Back();
				// Back leads to the fleet top, whose view is read from the new manager to reach
				// the crew list button.
				var top = At<Marine.Menu.Fleet.Top.FleetTopManager>(SceneNames.FleetTop);
				Tap(Game.Get<Marine.Menu.Fleet.Top.FleetTopView>(Game.Get<object>(top, "topPresenter"), "view").CrewListButton);
				var crew = At<Marine.Menu.Fleet.List.FleetCrewListManager>(SceneNames.FleetCrewList);
				var crewList = Game.Get<Marine.Menu.Fleet.List.FleetCrewListPresenter>(crew, "crewListPresenter");
				Assert.Equal(4, Items<CrewIconMiddle>(crewList, 4).Count);
				// Only country button 1 stays on, and rarity descending puts Navigator Sato before
				// Captain Ito.
				SortAndFilter<CrewListFilterPopupPresenter>(crewList, SortType.Rarity, SortingOrderType.Descending, FilterType.Country, 1);
				var crewItems = Items<CrewIconMiddle>(crewList, 2);
				Assert.Equal(new[] { "Navigator Sato", "Captain Ito" }, crewItems.Select(NameOf));
				Tap(ButtonOf(crewItems[0]));
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Popup.DetailCrewPopupPresenter>() != null, "the crew member's details");
				Tap(Game.Get<Marine.Menu.Popup.DetailCrewPopupView>(Game.OpenPopup<Marine.Menu.Popup.DetailCrewPopupPresenter>(), "view").LockButton);
				// crewItems[0] is Navigator Sato, and the lock lands on crew 2003.
				Game.RunUntil(() => GameModel.Instance.CrewModelList[2003].IsLock, "the crew lock");
				Assert.Contains("\"is_lock\":1", Sent("crew_lock_update").Single());
				Close<Marine.Menu.Popup.DetailCrewPopupPresenter>(p => Game.Get<Marine.Menu.Popup.DetailCrewPopupView>(p, "view").CloseButton);

				// the parts: by parts type, ascending, only torpedoes (parts category 4); a part's details lock it
				Back();
				top = At<Marine.Menu.Fleet.Top.FleetTopManager>(SceneNames.FleetTop);
				Tap(Game.Get<Marine.Menu.Fleet.Top.FleetTopView>(Game.Get<object>(top, "topPresenter"), "view").PartsListButton);
				var partsScene = At<Marine.Menu.Fleet.List.FleetPartsListManager>(SceneNames.FleetPartsList);
				var partsList = Game.Get<Marine.Menu.Fleet.List.FleetPartsListPresenter>(partsScene, "partsListPresenter");
				// Only type button 4 of the parts filter stays on, which leaves a single part.
				SortAndFilter<PartsListFilterPopupPresenter>(partsList, SortType.PartsType, SortingOrderType.Ascending, FilterType.Type, 4);
				var partsItems = Items<PartsIconMiddle>(partsList, 1);
				Assert.Equal(new[] { "61cm Torpedo" }, partsItems.Select(NameOf));
				Tap(ButtonOf(partsItems.Single(i => NameOf(i) == "61cm Torpedo")));
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Popup.DetailPartsPopupPresenter>() != null, "the part's details");
				Tap(Game.Get<Marine.Menu.Popup.DetailPartsPopupView>(Game.OpenPopup<Marine.Menu.Popup.DetailPartsPopupPresenter>(), "view").LockButton);
				// The torpedo is part 3002, whose model is locked by the tap.
				Game.RunUntil(() => GameModel.Instance.PartsModelList[3002].IsLock, "the parts lock");
				Assert.Contains("\"is_lock\":1", Sent("parts_lock_update").Single());
				Close<Marine.Menu.Popup.DetailPartsPopupPresenter>(p => Game.Get<Marine.Menu.Popup.DetailPartsPopupView>(p, "view").CloseButton);
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void SellPicksShipsCrewAndPartsConfirmsAndShowsTheResultRefusingLockedOrFleetMembers()
		{
			Begin();
			try
			{
				// `items` is the ItemManager, used for currency and resource counts, not a list of
				// icons.
				var items = ItemManager.Instance;
				Tap(FleetTop().FleetSellButton);
				var shipScene = At<Marine.Menu.Fleet.Sell.FleetShipSellManager>(SceneNames.FleetShipSell);
				var shipSell = Game.Get<Marine.Menu.Fleet.Sell.FleetShipSellPresenter>(shipScene, "shipSellPresenter");
				var shipView = Game.Get<Marine.Menu.Fleet.Sell.FleetShipSellView>(shipSell, "view");
				var ships = Items<ShipIconMiddle>(shipSell, 5);
				// the ships that can be sold come first: only 1005 (the others are in fleets, 1001 locked too)
				Assert.Equal("Lv.1", Game.Get<Text>(Game.Get<object>(ships[0], "view"), "level").text);
				Assert.All(ships.Skip(1), i => Assert.False(i.GetEnable()));
				// a tap on a fleet member (and locked) does not pick it; OK with none picked says so
				Tap(ButtonOf(ships.First(i => NameOf(i) == "Light Cruiser B")));
				// The tap on a disabled ship leaves the sell list without it.
				Assert.False(FleetModelManager.Instance.IsInShipSellList(1002));
				// OK with nothing picked opens a SimplePopup and sends no ship_sell_play request.
				Tap(shipView.OkButton.Button());
				Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the error");
				Assert.Empty(Sent("ship_sell_play"));
				Close<SimplePopupPresenter>(p => Game.Get<SimplePopupView>(p, "view").OkButton.Button());

				Tap(ButtonOf(ships[0]));
				Assert.True(FleetModelManager.Instance.IsInShipSellList(1005));
				// With 1005 picked, the totals show 100 currency and 1 exchange point.
				Assert.Equal("100", Game.Get<Text>(shipView, "currency").text);  // rarity 1: 100 and 1 exchange point
				Assert.Equal("1", Game.Get<Text>(shipView, "exchangePoint").text);
				Tap(shipView.OkButton.Button());
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellShipConfirmPopupPresenter>() != null, "the confirmation");
				Tap(Game.Get<Marine.Menu.Fleet.Popup.SellConfirmPopupView>(Game.OpenPopup<Marine.Menu.Fleet.Popup.SellShipConfirmPopupPresenter>(), "view").OkButton);
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>() != null, "the result");
				Assert.Contains("\"ship_ids\":[1005]", Sent("ship_sell_play").Single());
				Assert.False(GameModel.Instance.ShipModelList.ContainsKey(1005));
				// The result's before and after texts show money going from 50000 to 50100, and
				// exchange points end at 31, one more than before.
				Assert.Equal(50100, items.GetItemQuantity(ImportantItem.CurrencyMoney));
				Assert.Equal(31, items.GetItemQuantity(ImportantItem.CurrencyExchange));
				// The first sell item view of the result popup holds the money line read below.
				var result = Game.Get<Marine.Menu.Fleet.Sell.FleetSellItemView[]>(Game.Get<object>(Game.OpenPopup<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>(), "view"), "sellItemView");
				Assert.Equal(new[] { "50000", "50100" }, new[] { Game.Get<Text>(result[0], "before").text, Game.Get<Text>(result[0], "after").text });
				Close<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>(p => Game.Get<Button>(Game.Get<object>(p, "view"), "cancelButton"));
				// After the sale the list is rebuilt with four ships.
				Assert.Equal(4, Items<ShipIconMiddle>(shipSell, 4).Count);

				// crew: 2004 (on no ship, unlocked) is sold for 20 workers
				Back();
				var top = At<Marine.Menu.Fleet.Top.FleetTopManager>(SceneNames.FleetTop);
				Tap(Game.Get<Marine.Menu.Fleet.Top.FleetTopView>(Game.Get<object>(top, "topPresenter"), "view").CrewSellButton);
				var crewScene = At<Marine.Menu.Fleet.Sell.FleetCrewSellManager>(SceneNames.FleetCrewSell);
				var crewSell = Game.Get<Marine.Menu.Fleet.Sell.FleetCrewSellPresenter>(crewScene, "crewSellPresenter");
				var crew = Items<CrewIconMiddle>(crewSell, 4);
				// Only Engineer Brown (2004), on no ship and unlocked, can be picked; the three
				// others are disabled.
				Assert.Equal(new[] { "Engineer Brown" }, crew.Where(i => i.GetEnable()).Select(NameOf));
				Tap(ButtonOf(crew.Single(i => NameOf(i) == "Engineer Brown")));
				Tap(Game.Get<Marine.Menu.Fleet.Sell.FleetCrewSellView>(crewSell, "view").OkButton.Button());
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellCrewConfirmPopupPresenter>() != null, "the crew confirmation");
				Tap(Game.Get<Marine.Menu.Fleet.Popup.SellConfirmPopupView>(Game.OpenPopup<Marine.Menu.Fleet.Popup.SellCrewConfirmPopupPresenter>(), "view").OkButton);
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>() != null, "the crew result");
				Assert.Contains("\"crew_ids\":[2004]", Sent("crew_sell_play").Single());
				Assert.False(GameModel.Instance.CrewModelList.ContainsKey(2004));
				// Workers end at 120, 20 more than before the sale.
				Assert.Equal(120, items.GetItemQuantity(ImportantItem.ResourceWorker));
				Close<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>(p => Game.Get<Button>(Game.Get<object>(p, "view"), "cancelButton"));

				// parts: 3004 (on no ship) is sold for 15 screws
				Back();
				top = At<Marine.Menu.Fleet.Top.FleetTopManager>(SceneNames.FleetTop);
				Tap(Game.Get<Marine.Menu.Fleet.Top.FleetTopView>(Game.Get<object>(top, "topPresenter"), "view").PartsSellButton);
				var partsScene = At<Marine.Menu.Fleet.Sell.FleetPartsSellManager>(SceneNames.FleetPartsSell);
				var partsSell = Game.Get<Marine.Menu.Fleet.Sell.FleetPartsSellPresenter>(partsScene, "partsSellPresenter");
				var parts = Items<PartsIconMiddle>(partsSell, 4);
				// Only the 35.6cm Gun (3004), on no ship, can be picked.
				Assert.Equal(new[] { "35.6cm Gun" }, parts.Where(i => i.GetEnable()).Select(NameOf));
				Tap(ButtonOf(parts.Single(i => NameOf(i) == "35.6cm Gun")));
				Tap(Game.Get<Marine.Menu.Fleet.Sell.FleetPartsSellView>(partsSell, "view").OkButton.Button());
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellPartsConfirmPopupPresenter>() != null, "the parts confirmation");
				Tap(Game.Get<Marine.Menu.Fleet.Popup.SellConfirmPopupView>(Game.OpenPopup<Marine.Menu.Fleet.Popup.SellPartsConfirmPopupPresenter>(), "view").OkButton);
				Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>() != null, "the parts result");
				Assert.Contains("\"parts_ids\":[3004]", Sent("parts_sell_play").Single());
				Assert.False(GameModel.Instance.PartsModelList.ContainsKey(3004));
				// Screws end at 85, 15 more than before the sale.
				Assert.Equal(85, items.GetItemQuantity(ImportantItem.ResourceScrew));
				Close<Marine.Menu.Fleet.Popup.SellResultPopupPresenter>(p => Game.Get<Button>(Game.Get<object>(p, "view"), "cancelButton"));
			}
			finally
			{
				End();
			}
		}

		// Every menu of home's footer is left by the header's back button (the guild and the item box, which have no
		// scene, are locked).
		[Fact]
		public void EachMenuOfTheFooterIsLeftByTheBackButton()
		{
			Begin();
			try
			{
				// The names are looked up on home's footer; some are plain Buttons and others
				// FooterButtonViews, which are handled below.
				foreach (var menu in new[] { "baseButton", "salvageButton", "fleetButton", "presentButton", "friendButton", "achievementButton", "shopButton", "subMenuButton" })
				{
					// The footer is read again on every pass, because after each Back the menu
					// showing is home again and the footer is taken from that menu.
					var footer = Game.Get<object>(MenuManager.PreviousMenu, "footer");
					// Neither the item box button nor the guild button may be interactable.
					Assert.False(Game.Get<Button>(footer, "itemBoxButton").interactable || Game.Get<Marine.Menu.Home.FooterButtonView>(footer, "guildButton").NextButton.interactable);
					var button = Game.Get<Component>(footer, menu);
					// A Button is tapped as it is, and any other component is cast to
					// FooterButtonView and its NextButton tapped; a component of a third type
					// would throw.
					Tap(button as Button ?? ((Marine.Menu.Home.FooterButtonView)button).NextButton);
					// Any scene other than home counts as the menu opened, so the loop doesn't
					// depend on each button's scene name.
					Settle(() => !(MenuManager.PreviousMenu is Marine.Menu.Home.HomeManager), menu);
					Back();
					Settle(() => MenuManager.PreviousMenu is Marine.Menu.Home.HomeManager, "home from " + menu);
				}
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void CollectionListsShipsCrewAndStoriesWithTheirDetailPagesAndTheChronology()
		{
			Begin();
			try
			{
				// home, the sub menu, its collection button, the collection popup
				var home = (Marine.Menu.Home.HomeManager)MenuManager.PreviousMenu;
				Tap(Game.Get<Button>(Game.Get<object>(home, "footer"), "subMenuButton"));
				// Each call waits for the sub menu to settle, taps its Collection button and
				// returns the popup's view, so it can be used again after each Back lands on the
				// sub menu.
				Func<Marine.Menu.Collection.CollectionPopupView> collection = () =>
				{
					var subMenu = At<Marine.Menu.SubMenu.SubMenuManager>(SceneNames.SubMenu);
					var buttons = Game.Get<Marine.Menu.SubMenu.SubMenuView.ButtonData[]>(Game.Get<object>(Game.Get<object>(subMenu, "subMenu"), "view"), "buttons");
					Tap(buttons.Single(b => b.type == Marine.Menu.SubMenu.ButtonType.Collection).button);
					Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Collection.CollectionPopupPresenter>() != null, "the collection popup");
					return Game.Get<Marine.Menu.Collection.CollectionPopupView>(Game.OpenPopup<Marine.Menu.Collection.CollectionPopupPresenter>(), "view");
				};

				// the ships: 4 of 5 owned, one page; the first one's page, then the next one's
				Tap(collection().ShipCollection);
				var shipList = At<Marine.Menu.Collection.ShipList.CollectionShipListManager>(SceneNames.CollectionShipList);
				var shipListPresenter = Game.Get<Marine.Menu.Collection.ShipList.CollectionShipListPresenter>(shipList, "listPresenter");
				// All five ships are listed although the player owns four, and they fit one page,
				// "1/1".
				var ships = Items<ShipIconMiddle>(shipListPresenter, 5);
				// Only one request for the ship list is sent.
				Assert.Single(Sent("collection_ship_list"));
				Assert.Equal(4, Marine.Menu.Collection.CollectionModel.Instance.PlayerShipCount);
				Assert.Equal("1/1", Game.Get<Text>(Game.Get<object>(shipListPresenter, "view"), "pageNum").text);
				Assert.Equal("Destroyer A", NameOf(ships[0]));
				Tap(ButtonOf(ships[0]));
				var shipDetail = At<Marine.Menu.Collection.ShipDetail.CollectionShipDetailManager>(SceneNames.CollectionShipDetail);
				var shipBook = Game.Get<object>(shipDetail, "bookPresenter");
				// The enlarged model is hidden until the model button is tapped.
				Assert.False(Game.Get<Component>(shipBook, "enlarge").gameObject.activeSelf);
				// The name is read through currentPage on every call, since turning the page
				// replaces the page it points to.
				Func<string> shipName = () => Game.Get<Text>(Game.Get<object>(Game.Get<object>(shipBook, "currentPage"), "leftView"), "shipName").text;
				Assert.Equal("Destroyer A", shipName());
				Tap(Game.Get<Button>(Game.Get<object>(shipBook, "pageAnim"), "rightButton"));
				// The right button turns to the next ship of the page, and the selected ship
				// follows to that page's second entry.
				Game.RunUntil(() => shipName() == Marine.Menu.Collection.CollectionModel.Instance.GetShipModelInPage()[1].Name, "the next ship's page");
				Assert.Equal(Marine.Menu.Collection.CollectionModel.Instance.GetShipModelInPage()[1].Name, Marine.Menu.Collection.CollectionModel.Instance.GetSelectShipModel().Name);
				// its model button shows that ship's model, not the one left
				var enlarge = Game.Get<Component>(shipBook, "enlarge");
				Tap(Game.Get<Marine.Menu.Collection.ShipDetail.CollectionShipLeftPageView>(Game.Get<object>(shipBook, "currentPage"), "leftView").ModelButton);
				Game.RunUntil(() => enlarge.gameObject.activeSelf, "the ship's model");
				// The name checked is the asset name plus "(Clone)", the name Unity gives an
				// instantiated copy, so the model shown is built from the ship now selected and
				// not the one first shown.
				Assert.Equal(Marine.Ship.ShipAssetInfo.GetName(Marine.Menu.Collection.CollectionModel.Instance.GetSelectShipModel().ImageId) + "(Clone)",
					Game.Get<GameObject>(Game.Get<object>(enlarge, "simulator"), "currentModel").name);

				// the crew: the list, the first one's page
				Back();
				At<Marine.Menu.Collection.ShipList.CollectionShipListManager>(SceneNames.CollectionShipList);
				// Two Backs are needed: detail to list, then list to the sub menu, where
				// collection() waits for it.
				Back();
				Tap(collection().CrewCollection);
				var crewList = At<Marine.Menu.Collection.CrewList.CollectionCrewListManager>(SceneNames.CollectionCrewList);
				var crewListPresenter = Game.Get<Marine.Menu.Collection.CrewList.CollectionCrewListPresenter>(crewList, "listPresenter");
				// The number waited for is taken from the model's current page, so the wait
				// matches whatever page the list builds.
				var crew = Items<CrewIconMiddle>(crewListPresenter, Marine.Menu.Collection.CollectionModel.Instance.GetCrewModelInPage().Count);
				var first = Marine.Menu.Collection.CollectionModel.Instance.GetCrewModelInPage()[0].Name;
				Assert.Equal(first, NameOf(crew[0]));
				Tap(ButtonOf(crew[0]));
				var crewDetail = At<Marine.Menu.Collection.CrewDetail.CollectionCrewDetailManager>(SceneNames.CollectionCrewDetail);
				Assert.Equal(first, Game.Get<Text>(Game.Get<object>(Game.Get<object>(Game.Get<object>(crewDetail, "detailPresenter"), "currentPage"), "leftView"), "crewName").text);

				// the stories: the opening comes first and is chosen, it plays to its end, as chapter 1 (read) plays its movie; chapter 2
				// (not read yet) can't be played
				Back();
				At<Marine.Menu.Collection.CrewList.CollectionCrewListManager>(SceneNames.CollectionCrewList);
				Back();
				Tap(collection().StoryCollection);
				var storyList = At<Marine.Menu.Collection.StoryList.CollectionStoryListManager>(SceneNames.CollectionStoryList);
				var storyPresenter = Game.Get<Marine.Menu.Collection.StoryList.CollectionStoryListPresenter>(storyList, "listPresenter");
				var stories = Items<Marine.Menu.Collection.StoryList.MovieThumbnail>(storyPresenter, 3);
				// Two of the three stories are released: the opening and chapter 1.
				Assert.Equal(2, Marine.Menu.Collection.CollectionModel.Instance.ReleaseStoryNum);  // the opening and chapter 1, of 3
				Assert.Equal(3, Marine.Menu.Collection.CollectionModel.Instance.TotalStoryNum);
				var play = Game.Get<Marine.Menu.Collection.StoryList.CollectionStoryListView>(storyPresenter, "view").PlayButton;
				// The opening, id 0, is chosen when the list opens and can be played.
				Assert.Equal(0, Marine.Menu.Collection.CollectionModel.Instance.GetSelectStoryModel.Id);
				Assert.True(play.Enable);
				Tap(play.Button());
				// The url is checked right after the tap, while the movie runs.
				Assert.Equal(GameManager.ResourceServerAddress + "movie/opening.mp4", Game.Get<UnityEngine.Video.VideoPlayer>(Marine.MovieManager.Instance, "player").url);
				// isForceBlock is held while a movie plays, so its release marks the movie's end.
				Game.RunUntil(() => !Marine.BackButtonManager.isForceBlock, "the opening movie's end");
				// stories[1] is chapter 1, chosen before its play tap.
				Tap(Game.Get<Button>(Game.Get<object>(stories[1], "view"), "button"));
				Tap(play.Button());
				Assert.Equal(GameManager.ResourceServerAddress + "movie/story_01.mp4", Game.Get<UnityEngine.Video.VideoPlayer>(Marine.MovieManager.Instance, "player").url);
				Game.RunUntil(() => !Marine.BackButtonManager.isForceBlock, "chapter 1's movie's end");
				Tap(Game.Get<Button>(Game.Get<object>(stories[2], "view"), "button"));
				Assert.Equal(2, Marine.Menu.Collection.CollectionModel.Instance.GetSelectStoryModel.Id);
				// Chapter 2 is chosen but not read yet, so play is disabled; a tap on it still
				// opens the warning popup.
				Assert.False(play.Enable);
				Tap(play.Button());
				Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the not-yet-released warning");
				Close<SimplePopupPresenter>(p => Game.Get<SimplePopupView>(p, "view").OkButton.Button());

				// the chronology
				Back();
				Tap(collection().ChronologyCollection);
				At<Marine.Menu.Collection.Chronology.CollectionChronologyManager>(SceneNames.CollectionChronology);
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void AFleetTakesNoSecondShipOfAKind()
		{
			Begin();
			try
			{
				// ship 1005 is of the same kind (unique id) as 1001 in fleet 1: shown as refused, and OK says why
				Tap(FleetTop().FleetEditButton);
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				var edit = Game.Get<Marine.Menu.Fleet.Edit.FleetEditPresenter>(MenuManager.PreviousMenu, "fleetEditPresenter");
				// Key 3 is fleet 1's empty fourth slot, so the list holds the two ships in no
				// fleet, 1004 and 1005.
				Tap(ButtonOf(Game.Get<Dictionary<int, ShipIconMiddle>>(edit, "shipButton")[3]));
				var select = At<Marine.Menu.Fleet.Select.FleetShipSelectManager>(SceneNames.FleetShipSelect);
				var selectPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectPresenter>(select, "shipSelectPresenter");
				var same = Items<ShipIconMiddle>(selectPresenter, 2).Single(i => NameOf(i) == "Destroyer A");
				// Destroyer A, ship 1005, shows disabled, yet the tap below still makes it
				// AfterShip.
				Assert.False(same.GetEnable());
				Tap(ButtonOf(same));
				Assert.Equal(1005, FleetModelManager.Instance.AfterShip.Id);
				var ok = Game.Get<Marine.Menu.Fleet.Select.FleetShipSelectView>(selectPresenter, "view").OkButton;
				// OK is shown disabled, and a tap on it opens the refusal popup instead of sending
				// a request.
				Assert.False(ok.Enable);
				Tap(ok.Button());
				Game.RunUntil(() => Game.OpenPopup<SimplePopupPresenter>() != null, "the refusal");
				Close<SimplePopupPresenter>(p => Game.Get<SimplePopupView>(p, "view").OkButton.Button());
				Assert.Empty(Sent("fleet_update"));
				// The scene stays on ship select, and 1005 stays in no fleet.
				Assert.Equal(MenuManager.PreviousMenu, select);
				Assert.Equal(0, GameModel.Instance.ShipModelList[1005].FleetId);
			}
			finally
			{
				End();
			}
		}

		[Fact]
		public void CrewOrPartsTakenFromAnotherShipChangePlacesWithTheSlotsOwn()
		{
			Begin();
			try
			{
				// ship 1002's first crew slot holds 2002; 2003 (on ship 1004) is put there, after asking
				Tap(FleetTop().FleetEditButton);
				At<Marine.Menu.Fleet.Edit.FleetEditManager>(SceneNames.FleetEdit);
				var edit = Game.Get<Marine.Menu.Fleet.Edit.FleetEditPresenter>(MenuManager.PreviousMenu, "fleetEditPresenter");
				// shipEditButton[1] opens the second ship, 1002.
				Tap(Game.Get<List<ShipEditButton>>(edit, "shipEditButton")[1].Button);
				var shipEdit = At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				Assert.Equal(1002, FleetModelManager.Instance.CurrentShip.Id);
				var view = Game.Get<Marine.Menu.Fleet.Edit.FleetShipEditView>(Game.Get<object>(shipEdit, "shipEditPresenter"), "view");
				Tap(Game.Get<IconMiniButtonView>(Game.Get<Dictionary<int, FleetCrewIconMini>>(view.CrewDetailInfo, "crewIconList")[0], "view").Button);
				var crewSelect = At<Marine.Menu.Fleet.Select.FleetCrewSelectManager>(SceneNames.FleetCrewSelect);
				var crewPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetCrewSelectPresenter>(crewSelect, "crewSelectPresenter");
				var crew = Items<CrewIconMiddle>(crewPresenter, 4);
				// The crew member already in the slot, Gunner Smith (2002), is listed first.
				Assert.Equal("Gunner Smith", NameOf(crew[0]));  // the slot's crew comes first
				Tap(ButtonOf(crew.Single(i => NameOf(i) == "Navigator Sato")));
				// Change means the crew member picked sits on another ship and trades places with
				// the slot's own, after a yes/no.
				Assert.Equal(FleetModelManager.SelectStatus.Change, FleetModelManager.Instance.CrewStatus);
				// The answer gives both ships' crew arrays; the asserts below read them back, 1002
				// with [2003,0] and 1004 with [2002,0,0], and each crew member's ShipId names its
				// new ship.
				Game.Server.SetAnswer("fleet_crew_update", "{\"before_ship\":{\"id\":1004,\"crew_ids\":[2002,0,0]},\"after_ship\":{\"id\":1002,\"crew_ids\":[2003,0]}}");
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetCrewSelectView>(crewPresenter, "view").OkButton.Button());
				Yes();
				At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				var sent = Sent("fleet_crew_update").Single();
				Assert.Contains("\"ship_id\":1002", sent);
				Assert.Contains("\"crew_id\":2003", sent);
				Assert.Equal(1002, GameModel.Instance.CrewModelList[2003].ShipId);
				Assert.Equal(1004, GameModel.Instance.CrewModelList[2002].ShipId);
				Assert.Equal(new long[] { 2003, 0 }, GameModel.Instance.ShipModelList[1002].CrewIds);
				Assert.Equal(new long[] { 2002, 0, 0 }, GameModel.Instance.ShipModelList[1004].CrewIds);

				// likewise parts: 3003 (on ship 1004) into ship 1002's first parts slot, which holds 3002
				shipEdit = (Marine.Menu.Fleet.Edit.FleetShipEditManager)MenuManager.PreviousMenu;
				view = Game.Get<Marine.Menu.Fleet.Edit.FleetShipEditView>(Game.Get<object>(shipEdit, "shipEditPresenter"), "view");
				Tap(Game.Get<IconMiniButtonView>(Game.Get<Dictionary<int, FleetPartsIconMini>>(view.PartsDetailInfo, "partsIconList")[0], "view").Button);
				var partsSelect = At<Marine.Menu.Fleet.Select.FleetPartsSelectManager>(SceneNames.FleetPartsSelect);
				var partsPresenter = Game.Get<Marine.Menu.Fleet.Select.FleetPartsSelectPresenter>(partsSelect, "partsSelectPresenter");
				// Radar Mk.I is part 3003, on ship 1004; the slot holds 3002.
				Tap(ButtonOf(Items<PartsIconMiddle>(partsPresenter, 4).Single(i => NameOf(i) == "Radar Mk.I")));
				Assert.Equal(FleetModelManager.SelectStatus.Change, FleetModelManager.Instance.PartsStatus);
				// As with the crew, the answer sets both ships' parts arrays, and the asserts
				// check that the models and each part's ShipId follow it.
				Game.Server.SetAnswer("fleet_parts_update", "{\"before_ship\":{\"id\":1004,\"parts_ids\":[3002,0,0,0]},\"after_ship\":{\"id\":1002,\"parts_ids\":[3003,0,0]}}");
				Tap(Game.Get<Marine.Menu.Fleet.Select.FleetPartsSelectView>(partsPresenter, "view").OkButton.Button());
				Yes();
				At<Marine.Menu.Fleet.Edit.FleetShipEditManager>(SceneNames.FleetShipEdit);
				Assert.Equal(1002, GameModel.Instance.PartsModelList[3003].ShipId);
				Assert.Equal(1004, GameModel.Instance.PartsModelList[3002].ShipId);
				Assert.Equal(new long[] { 3003, 0, 0 }, GameModel.Instance.ShipModelList[1002].PartsIds);
			}
			finally
			{
				End();
			}
		}
	}
}
