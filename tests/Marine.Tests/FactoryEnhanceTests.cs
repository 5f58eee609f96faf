// Factory and enhance: each job goes from home through the footer's fleet button to the fleet top, then
// through the buttons the player taps, with the server stand-in answering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;
using Marine.Menu.Factory;
using Marine.Menu.Fleet.Top;
using Marine.Menu.Enhance;
using Marine.Menu.Enhance.Anime;
using Marine.Menu.Enhance.Popup;
using Marine.Menu.Enhance.Ship;
using Marine.Menu.Home;
using Xunit;

namespace Marine.Tests
{
	/// <summary>
	/// Drives the factory and enhance menus end to end by tapping the same buttons a player would,
	/// running the engine loop until scenes and popups settle and then checking both the screen and
	/// the requests Game.Server received. Every test starts from FleetTop, moves through scenes
	/// with Scene&lt;T&gt;, and reaches popups with WaitPopup&lt;T&gt;, which only looks at the
	/// topmost window. Private fields and properties are read by name through Game.Get or
	/// reflection, so renaming them breaks these tests. The calls list is static and kept across
	/// tests, which is why the refusal tests compare a count taken before the tap with one taken
	/// after. The class sits in the EngineLoop collection, so xUnit runs it one test at a time with
	/// the other tests sharing that loop.
	/// </summary>
	[Collection("EngineLoop")]
	public class FactoryEnhanceTests
	{
		// the requests the server stand-in received: the API and the request's JSON
		static readonly List<KeyValuePair<string, string>> calls = new List<KeyValuePair<string, string>>();

		/// <summary>
		/// The fleet top, where the factory and enhance buttons are: from home through the footer's fleet button;
		/// from elsewhere back (the header's back button) to it or to home (through the login bonus, which the
		/// server stand-in offers each time home loads).
		/// </summary>
		static FleetTopView FleetTop()
		{
			Game.StartToHome();
			// Assigning the hook replaces any earlier one instead of adding another, and every
			// read and write of calls takes the same lock.
			Game.Server.Received = (api, json) => { lock (calls) calls.Add(new KeyValuePair<string, string>(api, json)); };
			// Each pass leaves the current scene by one step, and there are at most eight passes.
			// For example, a start on LoginBonus taps through to Home on the first pass, and the
			// footer's fleet button reaches FleetTop on the second, which ends the loop. If
			// FleetTop is still not reached after eight passes, the Scene call at the end waits
			// and then fails with its own message.
			for (int i = 0; i < 8 && MenuManager.PreviousMenu.SceneName != SceneNames.FleetTop; i++)
			{
				var from = MenuManager.PreviousMenu.SceneName;
				if (from == SceneNames.Home)
				{
					var footer = Game.Get<FooterPresenter>(Game.Find<HomeManager>(), "footer");
					Game.Tap(Game.Get<FooterButtonView>(footer, "fleetButton").NextButton);
				}
				else if (from == SceneNames.LoginBonus)
				{
					// Taps are repeated until the scene name changes, because a single tap may
					// land before the bonus can take it; the limit here is raised to 60.
					Game.RunUntil(() => { Game.TapThroughLoginBonus(); return MenuManager.PreviousMenu.SceneName != from; }, "home", 60f);
				}
				else
				{
					MenuManager.Instance.BackMenu();
				}
				// The wait needs both conditions, so a change that has started but not yet
				// finished does not count as arriving.
				Game.RunUntil(() => !MenuManager.Instance.IsChangeScene && MenuManager.PreviousMenu.SceneName != from, "the way back from " + from);
				// The condition is never true, so the loop always runs its full 30, which lets the
				// new scene finish its setup before the next step reads it.
				EngineLoop.RunUntil(() => false, 30);
			}
			return Game.Get<FleetTopView>(Game.Get<FleetTopPresenter>(Scene<FleetTopManager>(SceneNames.FleetTop), "topPresenter"), "view");
		}

		/// <summary>The menu scene `name` once the menu has changed to it and settled.</summary>
		static T Scene<T>(string name) where T : MenuSceneBase
		{
			// PreviousMenu is checked for null first, because there may be no current menu while a
			// change is still under way.
			Game.RunUntil(() => !MenuManager.Instance.IsChangeScene && MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == name, name);
			EngineLoop.RunUntil(() => false, 30);
			// The cast throws if the scene with that name is not a T, so the type argument must
			// match the manager of that scene.
			return (T)MenuManager.PreviousMenu;
		}

		/// <summary>The topmost popup window's presenter of type T, if that is what it holds.</summary>
		static T Popup<T>() where T : Component
		{
			var windows = Game.Get<System.Collections.IList>(PopupWindowManager.Instance, "popupWindowList");
			// Only the last window in the list is searched, inactive children included, so this
			// returns null while a different popup is on top as well as when no popup is open at
			// all.
			return windows.Count == 0 ? null : ((Component)windows[windows.Count - 1]).GetComponentsInChildren<T>(true).FirstOrDefault();
		}

		static T WaitPopup<T>(string what) where T : Component
		{
			Game.RunUntil(() => Popup<T>() != null, what);
			return Popup<T>();
		}

		/// <summary>A tap on a list icon (Game.Tap).</summary>
		static void Tap(IconMiddleBase icon)
		{
			// BaseView is non-public, so it is read through reflection, and the tap then goes
			// through Game.Tap on its button like any other tap.
			var view = (IconMiddleBaseView)typeof(IconMiddleBase).GetProperty("BaseView", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(icon);
			Game.Tap(view.Button);
		}

		/// <summary>A moment between taps (a button takes one tap in half a second).</summary>
		static void Pause() { EngineLoop.RunUntil(() => false, 40); }

		/// <summary>
		/// Counts every recorded request whose API name matches exactly, across all tests run so
		/// far.
		/// </summary>
		static int Calls(string api) { lock (calls) return calls.Count(c => c.Key == api); }

		static System.Text.Json.Nodes.JsonNode LastRequest(string api)
		{
			// Parses the most recent request for the API; Last throws if no request for that API
			// has been recorded.
			lock (calls) return System.Text.Json.Nodes.JsonNode.Parse(calls.Last(c => c.Key == api).Value);
		}

		static string StatusText(FactoryBaseView view, int row)
		{
			// Reads the private datas array behind view.Status and returns the text of the row-th
			// entry's Text, with rows counted from 0.
			return Game.Get<Text>(((Array)Game.Get<object>(view.Status, "datas")).GetValue(row), "text").text;
		}

		[Fact]
		public void AShipIsBuiltFromABlueprintInADockAndReceivedWhenItsTimeHasPassed()
		{
			Game.Tap(FleetTop().ToShipDockButton.Button);
			var docks = Game.Get<FactoryDockView>(Game.Get<FactoryDockShipPresenter>(Scene<FactoryDockShipManager>(SceneNames.FactoryDockShip), "presenter"), "view").Docks;
			// Only the first of the four ship docks is open at the start; the other three are
			// locked.
			Assert.Equal(new[] { FactoryState.Empty, FactoryState.Locked, FactoryState.Locked, FactoryState.Locked }, docks.Select(d => d.State));

			// the empty dock opens the ship blueprints: those the player holds enough of come first
			Game.Tap(docks[0].EmptyButton);
			var presenter = Game.Get<FactoryShipPresenter>(Scene<FactoryShipManager>(SceneNames.FactoryShip), "presenter");
			var view = Game.Get<FactoryBaseView>(presenter, "view");
			// The list order is checked as well as its contents: blueprints held in sufficient
			// number come before the one held short.
			Assert.Equal(new[] { "Light Cruiser B", "Carrier E", "Heavy Cruiser C" }, Game.Get<List<ShipModel>>(presenter, "shipModelList").Select(s => s.Name));
			Assert.True(view.FactoryButtons.OkButton.Enable);
			// Status row 0 of the selected blueprint, the first in the list, reads 540.
			Assert.Equal("540", StatusText(view, 0));

			// build: the confirm popup names the ship and its build time
			Game.Tap(view.FactoryButtons.OkButton.Button());
			var confirm = Game.Get<FactoryConfirmPopupView>(WaitPopup<FactoryConfirmPopupPresenter>("the confirm popup"), "view");
			Assert.EndsWith("Light Cruiser B", confirm.TargetText.text);
			// The confirm popup shows the build time as hours, minutes and seconds.
			Assert.Equal("01:00:00", confirm.FactoryTime.text);
			Game.Tap(confirm.OkButton);

			// back at the docks, the scene shows its four docks; the first works on the ship and shows the time left
			docks = Game.Get<FactoryDockView>(Game.Get<FactoryDockShipPresenter>(Scene<FactoryDockShipManager>(SceneNames.FactoryDockShip), "presenter"), "view").Docks;
			// Exactly one start request has been sent at this point, the build confirmed above.
			Assert.Equal(1, Calls("factory_ship_start"));
			// Exactly four dock item presenters exist in the whole scene, which shows the return
			// to the docks built the docks once and not twice.
			Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<FactoryDockItemPresenter>().Length);
			Assert.Equal(FactoryState.Working, docks[0].State);
			// The label reads 59 and not 60 because a little time has passed since the one-hour
			// build started, so fewer than 60 whole minutes remain.
			Assert.Equal("<size=\"32\">59</size>分", Game.Get<Text>(Game.Get<FactoryDockItemView>(docks[0], "view"), "time").text);

			// finish now: the dock's popup counts down the time left, and its OK sends the quick build ticket
			Game.Tap(docks[0].ReadyButton);
			var ready = Game.Get<FactoryReadyPopupView>(WaitPopup<FactoryReadyPopupPresenter>("the finish-now popup"), "view");
			// The wait ends once the countdown has dropped below 01:00:00, which shows the popup
			// updates its time while it is open.
			Game.RunUntil(() => Game.Get<Text>(ready, "factoryTime").text.StartsWith("00:59:"), "the time left");
			Game.Tap(ready.OkButton.Button());
			// The finish-now sends a second request to the same API, so the count reaches 2; the
			// popup closing is part of the wait, so the check below reads the finished request.
			Game.RunUntil(() => Calls("factory_ship_start") == 2 && Popup<FactoryReadyPopupPresenter>() == null, "the finish-now request");
			// The request's shortcut field holds the Ticket value of the Shortcut enum.
			Assert.Equal((int)Shortcut.Ticket, (int)LastRequest("factory_ship_start")["shortcut"]);

			// an hour later (the server's clock) the dock's timer finds the ship done
			var time = SingletonClass<TimeManager>.Instance;
			// The server time is moved forward by 3600 instead of waiting in real time, and the
			// dock's own timer has to notice the change within the limit of 3 below.
			time.SetServerTime(time.GetCurrentTime() + 3600);
			Game.RunUntil(() => docks[0].State == FactoryState.Complete, "the dock to complete", 3f);
			// Once the dock is complete its time label is hidden.
			Assert.False(Game.Get<Text>(Game.Get<FactoryDockItemView>(docks[0], "view"), "time").gameObject.activeInHierarchy);

			// receive: the new ship joins the player's ships and the result popup shows it
			var ships = SingletonClass<GameModel>.Instance.ShipModelList;
			// Ship 1006 is absent before receiving, so its presence afterwards can only come from
			// the receive.
			Assert.False(ships.ContainsKey(1006));
			Game.Tap(docks[0].CompletedButton);
			var result = WaitPopup<FactoryResultPopupPresenter>("the result popup");
			Assert.Equal("Light Cruiser B", ships[1006].Name);
			// The model's dock is already Empty while the result popup is still open; the dock's
			// view only reaches Empty after the popup has been closed, which is what the last wait
			// checks.
			Assert.Equal(FactoryState.Empty, SingletonClass<FactoryModelManager>.Instance.ShipDockList[0].State);
			Game.Tap(Game.Get<FactoryResultPopupView>(result, "view").CloseButton);
			Game.RunUntil(() => docks[0].State == FactoryState.Empty, "the dock to empty");
		}

		[Fact]
		public void ABlueprintHeldShortOfWhatItNeedsCannotBeBuiltAndSaysSo()
		{
			Game.Tap(FleetTop().ToShipDockButton.Button);
			var docks = Game.Get<FactoryDockView>(Game.Get<FactoryDockShipPresenter>(Scene<FactoryDockShipManager>(SceneNames.FactoryDockShip), "presenter"), "view").Docks;
			Game.Tap(docks[0].EmptyButton);
			var presenter = Game.Get<FactoryShipPresenter>(Scene<FactoryShipManager>(SceneNames.FactoryShip), "presenter");
			var view = Game.Get<FactoryBaseView>(presenter, "view");
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(presenter, "scroll");
			// The scroll builds its icons over several frames, so the test waits for all three
			// before tapping any.
			Game.RunUntil(() => scroll.Items.Count == 3, "the blueprint list");

			// Carrier E has one skill at its highest rarity and no empty slot
			Tap(scroll.Items[1]);
			Assert.Equal("Carrier E", Game.Get<List<ShipModel>>(presenter, "shipModelList")[1].Name);
			// Status row 2 of the selected blueprint reads 1.
			Assert.Equal("1", StatusText(view, 2));

			// blueprint 3 (Heavy Cruiser C) needs three, the player holds one
			Tap(scroll.Items[2]);
			// Tapping the third icon selects index 2 in the presenter.
			Assert.Equal(2, Game.Get<int>(presenter, "selected"));
			// The OK button is disabled, yet the tap below still reaches it and must answer with
			// the error popup instead of the confirm popup.
			Assert.False(view.FactoryButtons.OkButton.Enable);
			var starts = Calls("factory_ship_start");
			Game.Tap(view.FactoryButtons.OkButton.Button());
			var popup = WaitPopup<SimplePopupPresenter>("the error popup");
			Assert.Equal("Factory.ErrorText", Game.Get<SimplePopupView>(popup, "view").MainLabel.text);
			Assert.Null(Popup<FactoryConfirmPopupPresenter>());
			Game.Tap(Game.Get<SimplePopupView>(popup, "view").OkButton.Button());
			Game.RunUntil(() => Popup<SimplePopupPresenter>() == null, "the error popup to close");
			// No start request was sent: the count is the same as the one taken before the tap.
			Assert.Equal(starts, Calls("factory_ship_start"));
		}

		[Fact]
		public void PartsAreBuiltAtOnceWithAQuickBuildTicketAndReceived()
		{
			Game.Tap(FleetTop().ToPartsDockButton.Button);
			var docks = Game.Get<FactoryDockView>(Game.Get<FactoryDockPartsPresenter>(Scene<FactoryDockPartsManager>(SceneNames.FactoryDockParts), "presenter"), "view").Docks;
			Game.Tap(docks[0].EmptyButton);
			var presenter = Game.Get<FactoryPartsPresenter>(Scene<FactoryPartsManager>(SceneNames.FactoryParts), "presenter");
			var view = Game.Get<FactoryBaseView>(presenter, "view");
			// Only one parts blueprint is offered.
			Assert.Equal(new[] { "35.6cm Gun" }, Game.Get<List<PartsModel>>(presenter, "partsModelList").Select(p => p.Name));
			// The instant build button is enabled for this blueprint from the start.
			Assert.True(view.FactoryButtons.ReadyButton.Enable);

			// the instant build asks for a quick build ticket (three held, one needed) and sends the blueprint
			Game.Tap(view.FactoryButtons.ReadyButton.Button());
			var ready = Game.Get<FactoryReadyPopupView>(WaitPopup<FactoryReadyPopupPresenter>("the instant build popup"), "view");
			Assert.True(ready.OkButton.Enable);
			Game.Tap(ready.OkButton.Button());
			// Confirming returns to the parts dock scene, so the docks are fetched again from the
			// new scene.
			docks = Game.Get<FactoryDockView>(Game.Get<FactoryDockPartsPresenter>(Scene<FactoryDockPartsManager>(SceneNames.FactoryDockParts), "presenter"), "view").Docks;
			var start = LastRequest("factory_parts_start");
			Assert.Equal((int)Shortcut.Ticket, (int)start["shortcut"]);
			Assert.Equal(1, (int)start["blueprint_id"]);
			// An instant build leaves the dock Complete at once, with no timer to wait for.
			Assert.Equal(FactoryState.Complete, docks[0].State);

			Game.Tap(docks[0].CompletedButton);
			var result = WaitPopup<FactoryResultPopupPresenter>("the result popup");
			// The received part is stored under id 3005 in the player's parts.
			Assert.Equal("35.6cm Gun", SingletonClass<GameModel>.Instance.PartsModelList[3005].Name);
			Game.Tap(Game.Get<FactoryResultPopupView>(result, "view").CloseButton);
			Game.RunUntil(() => docks[0].State == FactoryState.Empty, "the dock to empty");
		}

		static string LevelUpStatus(EnhanceLevelUpView view, string row)
		{
			var status = Game.Get<object>(view, "status");
			// Reads the private status object and its public Text field named row through
			// reflection, so row must be a field name such as level or hp.
			return ((Text)status.GetType().GetField(row).GetValue(status)).text;
		}

		[Fact]
		public void AShipLevelsUpOnceThenInBulkShowingItsStatusBeforeAndAfter()
		{
			Game.Tap(FleetTop().ShipLevelUp.button);
			var presenter = Game.Get<ShipLevelUp>(Scene<ShipLevelUpManager>(SceneNames.EnhanceShipLevelUp), "presenter");
			var view = presenter.View;
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(presenter, "scroll");
			var ships = Game.Get<ShipModel[]>(presenter, "shipModelList");
			// The list is complete once it has one icon for each ship in the presenter's list.
			Game.RunUntil(() => scroll.Items.Count == ships.Length, "the ship list");

			// a press held on Destroyer A: its detail shows its status (with its crew's and parts'), its close goes back
			var ship = SingletonClass<GameModel>.Instance.ShipModelList[1001];
			// The icon is found by the ship's position in the presenter's list, not by a fixed
			// index, so a change in sort order does not break the test.
			var icon = scroll.Items[Array.FindIndex(ships, s => s.Id == 1001)];
			// Press holds the button until the predicate is true, which is how a long press opens
			// the detail popup instead of selecting the ship.
			Game.Press(Game.Get<IconMiddleBaseView>(icon, "view").Button, () => Game.OpenPopup<Marine.Menu.Popup.DetailShipPopupView>() != null, "the ship's detail");
			var detail = Game.OpenPopup<Marine.Menu.Popup.DetailShipPopupView>();
			// The detail's status texts must equal the ship's SumStatus values, converted to
			// strings in the same order.
			Assert.Equal(ship.SumStatus.ToArray().Select(v => v.ToString()), Game.Get<Text[]>(detail, "status").Select(t => t.text));
			Game.Tap(detail.CloseButton);
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Popup.DetailShipPopupView>() == null, "the detail to close");

			// pick Destroyer A (level 12): the status shows it now and after one level
			Tap(icon);
			// The selection is stored as a long id, so the read uses long.
			Assert.Equal(1001, Game.Get<long>(presenter, "selectedId"));
			// The level row reads current level, arrow, next level in green, then the ship's
			// maximum: 12 goes to 13 for a single level.
			Assert.StartsWith("12 → <color=\"#1E8C1E\">13</color>/" + ship.GetMaxLevel(), LevelUpStatus(view, "level"));
			// The OK button must be enabled for a ship that can still level up.
			Assert.True(presenter.OkButton.Enable);
			Game.Tap(presenter.OkButton.Button());
			// The wait is on the ship model itself, so it ends when the server's answer has been
			// applied.
			Game.RunUntil(() => ship.Level == 13, "the level-up");
			// A single level-up is sent with levelup_type 1.
			Assert.Equal(1, (int)LastRequest("ship_levelup_play")["levelup_type"]);
			// After the level-up the preview moves on by one level: 13 now goes to 14.
			Assert.StartsWith("13 → <color=\"#1E8C1E\">14</color>/" + ship.GetMaxLevel(), LevelUpStatus(view, "level"));

			// bulk: the preview is fetched for the cap, and the level-up asks for it
			view.FullLevelUpToggle.isOn = true;
			// The toggle fetches a bulk preview from the server, so the text changes only after
			// that answer arrives; here the preview goes from 13 to 20.
			Game.RunUntil(() => LevelUpStatus(view, "level").StartsWith("13 → <color=\"#1E8C1E\">20</color>"), "the bulk preview");
			// The bulk preview also fills the hp row, which reads 52.
			Assert.Equal("52", LevelUpStatus(view, "hp"));
			var previews = Calls("ship_levelup_bulk_info");
			// The tap below follows soon after the toggle, and a button takes only one tap in half
			// a second, so the test waits first.
			Pause();
			Game.Tap(presenter.OkButton.Button());
			// After a bulk level-up a fresh preview is fetched, so one more bulk info request
			// marks the end of the bulk level-up.
			Game.RunUntil(() => Calls("ship_levelup_bulk_info") == previews + 1, "the next bulk preview");
			// A bulk level-up is sent with levelup_type 2, for ship 1001.
			Assert.Equal(2, (int)LastRequest("ship_levelup_play")["levelup_type"]);
			Assert.Equal(1001, (long)LastRequest("ship_levelup_play")["ship_id"]);
		}

		/// <summary>A cut scene played through: its end shows the touch prompt, and a tap goes on.</summary>
		static void PlayThrough(Marine.Menu.CutAnimeBase anime, string next)
		{
			// The touch prompt appears only at the end of the animation, so its object being
			// active marks the end.
			Game.RunUntil(() => Game.Get<GameObject>(anime, "touchScreenObject").activeSelf, "the animation's end");
			// The extra wait lets the prompt start taking input before the tap.
			EngineLoop.RunUntil(() => false, 40);
			// The tap goes to the screen through Input rather than to a button.
			Input.Tap(0);
			// The scene is awaited by name only, so the base type fits whichever scene comes next.
			Scene<MenuSceneBase>(next);
		}

		[Fact]
		public void AShipBreaksItsLimitWithAMaterialShipAndTheAnimationShowsTheResult()
		{
			Game.Tap(FleetTop().ShipOverLimit.button);
			var select = Game.Get<ShipSelectPresenter>(Scene<ShipSelectManager>(SceneNames.EnhanceShipSelect), "shipSelectPresenter");
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(select, "scroll");
			var ships = Game.Get<ShipModel[]>(select, "shipModelList");
			Game.RunUntil(() => scroll.Items.Count == ships.Length, "the ship list");
			Tap(scroll.Items[Array.FindIndex(ships, s => s.Id == 1001)]);
			var overLimit = Game.Get<ShipOverLimit>(Scene<ShipOverLimitManager>(SceneNames.EnhanceShipOverLimit), "presenter");

			// with no material the over-limit is refused with a warning
			Assert.False(overLimit.OkButton.Enable);
			// The disabled button still takes the tap and answers with a warning.
			Game.Tap(overLimit.OkButton.Button());
			var warning = WaitPopup<SimplePopupPresenter>("the warning popup");
			Assert.Equal("Enhance.WarningMaterialNoSelect", Game.Get<SimplePopupView>(warning, "view").MainLabel.text);
			Game.Tap(Game.Get<SimplePopupView>(warning, "view").OkButton.Button());
			// The wait is for all popups to be closed, not only this warning.
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the warning to close");
			// Pauses before the next tap, which would otherwise fall within the half second in
			// which a button takes only one tap.
			Pause();

			// the material list offers the ship outside the fleets; picking it fills the material
			Game.Tap(overLimit.SelectButton);
			var materials = Game.Get<EnhanceSelectMaterialShip>(Scene<EnhanceSelectMaterialShipManager>(SceneNames.EnhanceSelectMaterialShip), "presenter");
			var materialScroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(materials, "scroll");
			// Exactly one ship is offered as material: ship 1005, the one outside the fleets.
			Game.RunUntil(() => materialScroll.Items.Count == 1, "the material list");
			Assert.Equal(1005, Game.Get<ShipModel[]>(materials, "shipModelList")[0].Id);
			Tap(materialScroll.Items[0]);
			Game.Tap(Game.Get<EnhanceSelectMaterialView>(materials, "view").OkButton);
			// Confirming the material returns to the over-limit scene, so its presenter is fetched
			// again.
			overLimit = Game.Get<ShipOverLimit>(Scene<ShipOverLimitManager>(SceneNames.EnhanceShipOverLimit), "presenter");
			// The selected material is held in EnhanceModel as a list of ship ids.
			Assert.Equal(new long[] { 1005 }, EnhanceModel.Instance.MaterialList);
			Assert.True(overLimit.OkButton.Enable);

			Game.Tap(overLimit.OkButton.Button());
			var confirm = WaitPopup<OverLimitConfirmPresenter>("the over-limit confirm popup");
			Game.Tap(Game.Get<OverLimitConfirmView>(confirm, "view").OkButton);
			var anime = Scene<AnimeShipOverlimit>(SceneNames.AnimeShipOverlimit);
			// The request lists the material ships by id.
			Assert.Equal(new[] { 1005 }, LastRequest("ship_overlimit_play")["material_ship_ids"].AsArray().Select(n => (int)n));
			// Ship 1001's over-limit count rises to 1, and the material ship 1005 has left the
			// player's ships.
			Assert.Equal(1, SingletonClass<GameModel>.Instance.ShipModelList[1001].Overlimit);
			Assert.False(SingletonClass<GameModel>.Instance.ShipModelList.ContainsKey(1005));
			var result = Game.Get<object>(anime, "result");
			// The animation's private result object shows the new over-limit count in its
			// OverlimitNum text.
			Assert.Equal("1", ((Text)result.GetType().GetField("OverlimitNum").GetValue(result)).text);
			// After the animation, the tap leads back to the over-limit scene.
			PlayThrough(anime, SceneNames.EnhanceShipOverLimit);
		}

		[Fact]
		public void AShipEvolvesAfterItsConfirmAndTheAwakeningAnimationShowsTheResult()
		{
			Game.Tap(FleetTop().ShipEvolution.button);
			var select = Game.Get<ShipSelectPresenter>(Scene<ShipSelectManager>(SceneNames.EnhanceShipSelect), "shipSelectPresenter");
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(select, "scroll");
			var ships = Game.Get<ShipModel[]>(select, "shipModelList");
			Game.RunUntil(() => scroll.Items.Count == ships.Length, "the ship list");
			// ships that can evolve come first; one short of level after them
			Assert.Equal(1003, ships.Last().Id);
			Assert.Equal(EnhanceEvolutionModelBase.State.ShortLevel, EnhanceModel.Instance.ShipEvolutionModel.EvolutionState[1003]);
			Tap(scroll.Items[Array.FindIndex(ships, s => s.Id == 1001)]);
			var evolution = Game.Get<ShipEvolution>(Scene<ShipEvolutionManager>(SceneNames.EnhanceShipEvolution), "presenter");
			// Ship 1001 can evolve, so its OK button is enabled.
			Assert.True(evolution.OkButton.Enable);

			Game.Tap(evolution.OkButton.Button());
			var confirm = WaitPopup<EvolutionConfirmPresenter>("the evolution confirm popup");
			Game.Tap(Game.Get<EvolutionConfirmView>(confirm, "view").OkButton);
			var anime = Scene<AnimeShipAwakening>(SceneNames.AnimeShipAwakening);
			// The request names the evolving ship by id.
			Assert.Equal(1001, (long)LastRequest("ship_evolution_play")["ship_id"]);
			// After the evolution ship 1001 has rarity 2.
			Assert.Equal(2, SingletonClass<GameModel>.Instance.ShipModelList[1001].Rarity);
			var model = EnhanceModel.Instance.ShipEvolutionModel;
			var result = Game.Get<AnimeShipAwakening.Result>(anime, "result");
			// The result screen shows the model's maximum level before and after the evolution, as
			// text.
			Assert.Equal(model.Before.MaxLevel.ToString(), result.Before.MaxLevel.text);
			Assert.Equal(model.After.MaxLevel.ToString(), result.After.MaxLevel.text);
			// After the awakening animation, the tap leads back to the ship select scene.
			PlayThrough(anime, SceneNames.EnhanceShipSelect);
		}

		[Fact]
		public void AShipShortOfLevelCannotEvolveAndIsWarned()
		{
			Game.Tap(FleetTop().ShipEvolution.button);
			var select = Game.Get<ShipSelectPresenter>(Scene<ShipSelectManager>(SceneNames.EnhanceShipSelect), "shipSelectPresenter");
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(select, "scroll");
			var ships = Game.Get<ShipModel[]>(select, "shipModelList");
			Game.RunUntil(() => scroll.Items.Count == ships.Length, "the ship list");
			Tap(scroll.Items[Array.FindIndex(ships, s => s.Id == 1003)]);
			var evolution = Game.Get<ShipEvolution>(Scene<ShipEvolutionManager>(SceneNames.EnhanceShipEvolution), "presenter");
			// A ship short of level gets a disabled OK button, yet the tap below still reaches it.
			Assert.False(evolution.OkButton.Enable);
			var plays = Calls("ship_evolution_play");
			Game.Tap(evolution.OkButton.Button());
			var warning = WaitPopup<SimplePopupPresenter>("the warning popup");
			// The warning shows the WarningShortLevel text, and no confirm popup opens behind it.
			Assert.Equal("Enhance.WarningShortLevel", Game.Get<SimplePopupView>(warning, "view").MainLabel.text);
			Assert.Null(Popup<EvolutionConfirmPresenter>());
			Game.Tap(Game.Get<SimplePopupView>(warning, "view").OkButton.Button());
			Game.RunUntil(() => !PopupWindowManager.IsOpened, "the warning to close");
			// No evolution request was sent: the count is the same as the one taken before the
			// tap.
			Assert.Equal(plays, Calls("ship_evolution_play"));
		}

		[Fact]
		public void AShipsSkillLevelsUpIsLearnedOnRetryAfterAFailureAndIsReleased()
		{
			Game.Tap(FleetTop().ShipSkill.button);
			var select = Game.Get<ShipSelectPresenter>(Scene<ShipSelectManager>(SceneNames.EnhanceShipSelect), "shipSelectPresenter");
			var scroll = Game.Get<ScrollAssistant<ShipIconMiddle>>(select, "scroll");
			var ships = Game.Get<ShipModel[]>(select, "shipModelList");
			Game.RunUntil(() => scroll.Items.Count == ships.Length, "the ship list");
			Tap(scroll.Items[Array.FindIndex(ships, s => s.Id == 1001)]);
			var presenter = Game.Get<ShipSkill>(Scene<ShipSkillManager>(SceneNames.EnhanceShipSkill), "presenter");
			var view = Game.Get<EnhanceSkillView>(presenter, "view");
			var model = Game.Get<EnhanceSkillModelBase>(presenter, "model");
			var ship = SingletonClass<GameModel>.Instance.ShipModelList[1001];

			// level up the first slot's skill
			Assert.Equal(2, model.Skill[0].Level);
			// The second slot starts empty, which is what lets the skill book learn into it below.
			Assert.Null(model.Skill[1]);
			Game.Tap(presenter.OkButton.Button());
			var levelup = WaitPopup<SkillLevelupConfirmPresenter>("the level-up confirm popup");
			Game.Tap(Game.Get<SkillLevelupConfirmView>(levelup, "view").OkButton);
			// The wait is on the presenter's model; the ship model must then show the same level.
			Game.RunUntil(() => model.Skill[0].Level == 3, "the skill level-up");
			Assert.Equal(3, ship.SkillList[0].Level);

			// learn into the empty slot from the skill book: it fails, the retry (a retry ticket) learns it
			Pause();
			// Selecting the second slot's button switches OK from level-up to learning.
			Game.Tap(view.Skill[1].Button);
			Game.Tap(presenter.OkButton.Button());
			var mastery = WaitPopup<SkillMasteryConfirmPresenter>("the learn confirm popup");
			Game.Tap(Game.Get<SkillMasteryConfirmView>(mastery, "view").OkButton);
			var failed = WaitPopup<SkillMasteryFailedPopupPresenter>("the learn failed popup");
			// The request numbers slots from 1 while the model indexes them from 0, so index 1 is
			// sent as slot_id 2.
			Assert.Equal(2, (int)LastRequest("ship_skill_learn_play")["slot_id"]);
			// After the failure the slot is still empty in the model.
			Assert.Null(model.Skill[1]);
			// The failed popup's OK sends the retry; the learn result popup only appears once the
			// retry has succeeded.
			Game.Tap(Game.Get<SkillMasteryFailedPopupView>(failed, "view").OkButton);
			var learned = WaitPopup<SkillMasteryResultPresenter>("the learn result popup");
			// The retry is paid with a ticket, sent as the Ticket value of RetryCostType.
			Assert.Equal((int)RetryCostType.Ticket, (int)LastRequest("ship_skill_learn_retry")["cost_type"]);
			// The learned skill, id 5001, is now in both the presenter's model and the ship model.
			Assert.Equal(5001, model.Skill[1].Id);
			Assert.Equal(5001, ship.SkillList[1].Id);
			Game.Tap(Game.Get<SkillMasteryResultView>(learned, "view").CloseButton);
			Game.RunUntil(() => Popup<SkillMasteryResultPresenter>() == null, "the result popup to close");

			// release the first slot's skill
			Pause();
			Game.Tap(view.Skill[0].Button);
			Game.Tap(view.ReleaseButton);
			var remove = WaitPopup<SkillRemoveConfirmPresenter>("the release confirm popup");
			Game.Tap(Game.Get<SkillRemoveConfirmView>(remove, "view").OkButton);
			// The release empties the slot in the presenter's model, which holds null for an empty
			// slot.
			Game.RunUntil(() => model.Skill[0] == null, "the release");
			// Slot index 0 is sent as slot_id 1, for the same reason as the learn request above.
			Assert.Equal(1, (int)LastRequest("ship_skill_release")["slot_id"]);
			// In the ship model the released slot keeps an entry with id 0 instead of becoming
			// null.
			Assert.Equal(0, ship.SkillList[0].Id);
		}
	}
}
