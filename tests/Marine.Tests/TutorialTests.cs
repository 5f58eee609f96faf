// The tutorial: a new player whose tutorial has not ended (the server stand-in enters new players so when
// told, as the host does) is led by TutorialManager through the script the game ships (Resources/Tutorial/
// TutorialMaster, given to TutorialManager's prefab as the host's scene table does): the tutorial's own APIs,
// home, the sortie, the battle, the fleet, the gacha, the home port's rebuild, and its end. Each class its own
// process, its player new.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Marine.Menu;
using Marine.Tutorial;
using Xunit;

namespace Marine.Tests
{
	/// <summary>What the tutorial's tests share: the server's log, the menu scene on show, the player's taps.</summary>
	public abstract class TutorialTestBase
	{
		protected readonly ConcurrentQueue<string> calls = new ConcurrentQueue<string>();
		protected TutorialView view;
		GameObject lastLit;

		protected List<string> Calls()
		{
			for (int count = -1, tries = 0; count != calls.Count && tries < 10; tries++)
			{
				count = calls.Count;
				EngineLoop.Tick();
			}
			var list = new List<string>();
			string api;
			while (calls.TryDequeue(out api)) list.Add(api);
			return list;
		}

		/// <summary>Starts a new player (the server enters new players in the tutorial, as at the host) to the first menu; at a
		/// later step when the server's tutorial data says so (a player who left the tutorial there).</summary>
		protected void StartNewPlayer(ProgressType progress = ProgressType.Start)
		{
			Game.Setup();
			Game.Server.NewPlayersInTutorial = true;
			if (progress != ProgressType.Start)
			{
				var data = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "api", "tutorial.json")));
				data["tutorial"]["progress"] = (int)progress;
				Game.Server.SetAnswer("tutorial", data.ToJsonString());
			}
			Game.Server.Log = line => calls.Enqueue(line.Split(' ')[0]);
			Game.StartToMenu();
			view = Game.Get<TutorialView>(Game.Get<TutorialPresenter>(TutorialManager.Instance, "tutorialPresenter"), "view");
		}

		protected static T Scene<T>() where T : MenuSceneBase
		{
			Game.RunUntil(() => MenuManager.Instance != null && !MenuManager.Instance.IsChangeScene && MenuManager.PreviousMenu is T
				&& MenuManager.PreviousMenu.gameObject.activeInHierarchy, typeof(T).Name, 30f);
			return (T)MenuManager.PreviousMenu;
		}

		protected static ProgressType Progress { get { return SingletonClass<TutorialModel>.Instance.CurrentProgressType; } }

		/// <summary>The tutorial waits for a tap on the screen (its wait icon shows): the player taps.</summary>
		protected void TapScreen()
		{
			Game.RunUntil(() => Game.Get<GameObject>(view, "waitIcon").activeSelf && !TransitionManager.IsTransition, "the tutorial's wait for a tap");
			Game.Tap(Game.Get<Button>(view, "blockerButton"));
			EngineLoop.Tick();
		}

		/// <summary>The tutorial lights the button of that name (above its blocker): the player taps it.</summary>
		protected void TapLit(string name)
		{
			Func<GameObject> lit = () => Game.Get<GameObject>(view, "highLightedButton");
			Game.RunUntil(() => lit() != null && lit() != lastLit && lit().GetComponent<Canvas>() != null && !TransitionManager.IsTransition, "the tutorial to light " + name);
			Assert.Equal(name, lit().name);
			lastLit = lit();
			EngineLoop.RunUntil(() => false, 40);
			Game.Tap(lastLit.GetComponent<Button>());
		}

		/// <summary>The salvage: its ship's model shown as a ship's, the lit draw button, the lit yes, the draw's animation
		/// skipped.</summary>
		protected void DrawTheSalvage()
		{
			var simulator = Game.Find<Marine.Menu.ShipModelSimulator>();
			Game.RunUntil(() => Game.Get<GameObject>(simulator, "currentModel") != null, "the salvage's ship model");
			Assert.NotNull(Game.Get<GameObject>(simulator, "currentModel").GetComponent<Marine.Battle.Model.BattleShipModel>());
			TapLit("gachaButton");
			TapLit("yesButton");
			var anime = Scene<Marine.Menu.Enhance.Anime.AnimeGacha>();
			EngineLoop.RunUntil(() => false, 40);
			Game.Tap(Game.Get<Button>(anime, "AllSkipButton"));
		}

		protected static void CloseManual()
		{
			Game.RunUntil(() => Game.OpenPopup<ManualPopup>() != null, "the manual");
			EngineLoop.RunUntil(() => false, 40);
			Game.Tap(Game.Get<Button>(Game.OpenPopup<ManualPopup>(), "closeButton"));
		}

		/// <summary>The battle from the sortie button the tutorial lit, at triple speed, to the result's ship icons.</summary>
		protected static void Battle()
		{
			Game.RunUntil(() => Game.Find<Marine.Battle.UI.BattleUIManager>() != null, "the battle", 30f);
			EngineLoop.RunUntil(() => false, 30);
			var speed = Game.Get<Button>(Game.Find<Marine.Battle.UI.BattleUIManager>(), "speedUpButton");
			Game.Tap(speed);
			Game.Tap(speed);
			Game.RunUntil(() => Game.Find<Marine.Battle.Result.BattleResultManager>() != null, "the battle's result", 90f);
			var result = Game.Find<Marine.Battle.Result.BattleResultManager>();
			Game.ResultTo(result, "RankShown");
			Game.TapResultNext(result);
			Game.ResultTo(result, "ShipIconShown");
			Game.TapResultNext(result);
		}
	}

	[Collection("EngineLoop")]
	public class TutorialTests : TutorialTestBase
	{
		[Fact]
		public void ANewPlayerIsLedThroughHomeTheSortieTheBattleAndTheFleet()
		{
			// the new player's login says the tutorial has not ended: the tutorial's data, the opening, home as the
			// tutorial has it
			StartNewPlayer();
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.False(GameManager.IsTutorialEnd);
			Assert.Equal(new[] { "user_login", "tutorial", "tutorial_home" }, Calls().SkipWhile(c => c != "user_login"));
			Assert.Equal(ProgressType.Home1, Progress);

			// a tap: the sortie confirmation with the tutorial's sortie data; the lit sortie button, its manual, the battle
			TapScreen();
			Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			Assert.Equal(ProgressType.SallyInfo1, Progress);
			TapLit("sallyButton");
			CloseManual();
			Battle();
			Assert.Equal(ProgressType.BattlePlay1, Progress);

			// the result's manual, then the lit next button: the second sortie and battle, then home
			CloseManual();
			TapLit("nextButton");
			Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			TapLit("sallyButton");
			Battle();
			TapLit("nextButton");
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.Equal(new[] { "tutorial_sally_info", "tutorial_battle_play", "tutorial_sally_info", "tutorial_battle_play", "tutorial_home" },
				Calls().Where(c => c.StartsWith("tutorial_")));
			Assert.Equal(ProgressType.Home2, Progress);

			// the ship level-up's list and the lit back button home, then the sortie confirmation
			TapScreen();
			Scene<Marine.Menu.Enhance.Ship.ShipLevelUpManager>();
			TapLit("backButton");
			Scene<Marine.Menu.Home.HomeManager>();
			TapScreen();
			Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			Assert.Equal(ProgressType.SallyInfo3, Progress);
			Assert.Equal(new[] { "tutorial_ship_levelup_list", "tutorial_home", "tutorial_sally_info" }, Calls().Where(c => c.StartsWith("tutorial_")));

			// its message, shown once home's fade-out and its own fade-in have ended
			var message = Game.Get<Text>(view, "messageText");
			Game.RunUntil(() => message.text == "Tap Edit to form your fleet.", "the tutorial's fleet message");
			EngineLoop.RunUntil(() => false, 30);
			Assert.True(message.gameObject.activeInHierarchy);
			Assert.All(new[] { "canvasGroup", "characterAndTextGroup" }, g => Assert.Equal(1f, Game.Get<CanvasGroup>(view, g).alpha));

			// the fleet: edit, the recommended fleet, its OK and the fleet's OK (the tutorial applies it here, asking
			// the server nothing), back to the sortie confirmation with the fleet recommended
			TapLit("editButton");
			Scene<Marine.Menu.Fleet.Edit.FleetEditManager>();
			TapLit("autoFleetButton");
			TapLit("okButton");
			Scene<Marine.Menu.Fleet.Edit.FleetAutoFleetManager>();
			TapLit("okButton");
			Scene<Marine.Menu.Fleet.Edit.FleetEditManager>();
			TapLit("backButton");
			Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			Assert.Equal(ProgressType.SallyInfo4, Progress);
			Assert.Equal(new[] { "tutorial_sally_info" }, Calls());
			Assert.Equal(new long[] { 1002, 1001 }, Marine.Menu.Fleet.FleetModelManager.Instance.CurrentFleet.ShipIds);
			Assert.False(GameManager.IsTutorialEnd);
		}
	}

	[Collection("EngineLoop")]
	public class TutorialSalvageTests : TutorialTestBase
	{
		[Fact]
		public void APlayerBackAtTheSalvageSeesItsShipModelAndDraws()
		{
			// the player left the tutorial at the salvage: the gacha first, with no home before it; the draw, its result
			StartNewPlayer(ProgressType.Gacha);
			Scene<Marine.Menu.Gacha.GachaManager>();
			DrawTheSalvage();
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Gacha.GachaResult10PopupPresenter>() != null, "the draw's result");
			Assert.Equal(ProgressType.GachaPlay, Progress);
			Assert.Equal(new[] { "tutorial", "tutorial_gacha", "tutorial_gacha_play" }, Calls().Where(c => c.StartsWith("tutorial")));
		}
	}

	[Collection("EngineLoop")]
	public class TutorialEndTests : TutorialTestBase
	{
		[Fact]
		public void APlayerBackAtTheGachaStepDrawsAShipRebuildsTheDockAndTheTutorialEnds()
		{
			// the player left the tutorial after the third battle: the server's tutorial data says so (Home4), home
			// shows the tutorial's step there
			var requests = new ConcurrentQueue<string>();
			StartNewPlayer(ProgressType.Home4);
			Game.Server.Received = (api, json) => { if (api == "tutorial_end") requests.Enqueue(json); };
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.Equal(ProgressType.Home4, Progress);

			// a tap: the gacha with the tutorial's gacha, its draw
			TapScreen();
			Scene<Marine.Menu.Gacha.GachaManager>();
			DrawTheSalvage();
			Scene<Marine.Menu.Gacha.GachaManager>();
			Assert.Equal(ProgressType.GachaPlay, Progress);
			Assert.Equal(new[] { "tutorial_home", "tutorial_gacha", "tutorial_gacha_play" }, Calls().Where(c => c.StartsWith("tutorial_")));

			// the drawn ship's result closed: the lit back button home, a tap: the home port with the tutorial's data
			Game.RunUntil(() => Game.OpenPopup<Marine.Menu.Gacha.GachaResult10PopupPresenter>() != null, "the draw's result");
			EngineLoop.RunUntil(() => false, 40);
			Game.Tap(Game.Get<Marine.Menu.Gacha.GachaResult10PopupView>(Game.OpenPopup<Marine.Menu.Gacha.GachaResult10PopupPresenter>(), "view").CloseButton);
			TapLit("backButton");
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.Equal(ProgressType.Home5, Progress);
			TapScreen();
			Scene<Marine.Menu.Home.Port.HomePort.HomePortManager>();
			Assert.Equal(ProgressType.Homeport, Progress);

			// the lit dock, its popup's lit expand, the expansion's lit expand and the lit OK: the rebuild starts,
			// back at the home port it is done; the lit dock completes it, its popup's lit close
			TapLit("DockButton");
			TapLit("expansionButton");
			Scene<Marine.Menu.Home.Port.Expansion.ExpansionManager>();
			TapLit("expansionButton");
			TapLit("okButton");
			Scene<Marine.Menu.Home.Port.HomePort.HomePortManager>();
			Assert.Equal(ProgressType.HomeportRebuildStart, Progress);
			TapLit("DockButton");
			TapLit("closeButton");
			Assert.Equal(ProgressType.HomeportRebuildCompleted, Progress);
			Assert.Equal(3, Marine.Menu.Home.Port.HomePortModel.Instance.FindFacilityModel(1).Level);
			Assert.Equal(new[] { "tutorial_home", "tutorial_homeport", "tutorial_homeport_rebuild_start", "tutorial_homeport_rebuild_completed" },
				Calls().Where(c => c.StartsWith("tutorial_")));

			// the tutorial's last step, a tap, its end told to the server with the drawn ship (refused at first with an
			// error of its own: the player is told, and the message closed sends it again); the player's data read
			// again, the loading screen, home as after the tutorial
			using (StartRuleTests.Answering(300001, "not now", () => { }))
			{
				TapScreen();
				Game.RunUntil(() => Game.OpenPopup<Marine.SimplePopupPresenter>() != null, "the end's error");
			}
			var refused = Game.Get<Marine.SimplePopupView>(Game.OpenPopup<Marine.SimplePopupPresenter>(), "view");
			Assert.Equal("not now", refused.MainLabel.text);
			Assert.False(GameManager.IsTutorialEnd);
			Game.Tap(refused.OkButton.Button());
			Game.RunUntil(() => GameManager.IsTutorialEnd, "the tutorial's end");
			Assert.Equal(ProgressType.HomeportRebuildCompleted + 1, Progress);
			Game.TapThroughLoading();
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.False(Game.Get<Text>(view, "messageText").gameObject.activeInHierarchy || Game.Get<Button>(view, "blockerButton").gameObject.activeInHierarchy);
			Assert.Equal(new[] { "tutorial_end", "player", "home" }, Calls().Where(c => c != "home_login_bonus"));
			Assert.Equal(new[] { 104 }, System.Text.Json.Nodes.JsonNode.Parse(requests.Single())["ship_ids"].AsArray().Select(n => (int)n));
		}
	}
}
