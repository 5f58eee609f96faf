// P5, the tutorial: a new player whose tutorial has not ended (the server stand-in enters new players so when
// told) is led by TutorialManager: the tutorial's own APIs, home, the sortie confirmation, and its end. Its own
// process: the class's one player is new.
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
	/// <summary>What the tutorial's tests share: the server's log, the menu scene on show, the tutorial's script.</summary>
	public abstract class TutorialTestBase
	{
		protected readonly ConcurrentQueue<string> calls = new ConcurrentQueue<string>();

		protected List<string> Calls()
		{
			for (int count = -1, tries = 0; count != calls.Count && tries < 10; tries++)
			{
				count = calls.Count;
				EngineLoop.Tick();
				System.Threading.Thread.Sleep(30);
			}
			var list = new List<string>();
			string api;
			while (calls.TryDequeue(out api)) list.Add(api);
			return list;
		}

		protected static T Scene<T>() where T : MenuSceneBase
		{
			Game.RunUntil(() => MenuManager.Instance != null && !MenuManager.Instance.IsChangeScene && MenuManager.PreviousMenu is T
				&& MenuManager.PreviousMenu.gameObject.activeInHierarchy, typeof(T).Name);
			return (T)MenuManager.PreviousMenu;
		}

		protected static EventData Event(TutorialType type, int eventId = 0, string name = null, string message = null)
		{
			return new EventData { type = type, eventId = eventId, eventName = name, message = message };
		}

		/// <summary>The tutorial's script, as its asset (TutorialMaster) holds it: a scenario a step.</summary>
		protected static Scenario Step(ProgressType progress, params EventData[] events)
		{
			return new Scenario { progress = (int)progress, eventList = events };
		}

		/// <summary>Starts a new player whose tutorial has not ended, with the tutorial's script given; returns its view.</summary>
		protected TutorialView StartNewPlayer(params Scenario[] script)
		{
			Game.Setup();
			Game.Server.NewPlayersInTutorial = true;
			Game.Server.Log = line => calls.Enqueue(line.Split(' ')[0]);
			var tutorial = TutorialManager.Instance;
			Game.Get<TutorialMaster>(tutorial, "master").TutorialList = script;
			Game.StartToMenu();
			return Game.Get<TutorialView>(Game.Get<TutorialPresenter>(tutorial, "tutorialPresenter"), "view");
		}

		protected static void WaitForTap(TutorialView view, string message)
		{
			Game.RunUntil(() => Game.Get<Text>(view, "messageText").text == message && Game.Get<GameObject>(view, "waitIcon").activeSelf, message);
		}

		protected static void TapScreen(TutorialView view)
		{
			Game.Get<Button>(view, "blockerButton").onClick.Invoke();
			EngineLoop.Tick();
		}
	}

	[Collection("EngineLoop")]
	public class P5TutorialTests : TutorialTestBase
	{
		[Fact]
		public void ANewPlayerIsLedFromHomeToTheSortieAndTheTutorialBattle()
		{
			// the script's steps: home shows a message, waits for a tap and goes to the sortie confirmation; there the
			// sortie button is to be tapped
			var view = StartNewPlayer(
				Step(ProgressType.Home1, Event(TutorialType.Message, 0, null, "Welcome aboard, Admiral."), Event(TutorialType.Wait),
					Event(TutorialType.ChangeScene, 0, "SallyConfirm"), Event(TutorialType.End)),
				Step(ProgressType.SallyInfo1, Event(TutorialType.Message, 0, null, "Your fleet is ready."), Event(TutorialType.Wait),
					Event(TutorialType.Button, (int)ButtonEventId.Normal, "sallyButton"), Event(TutorialType.End)));

			// the new player's login says the tutorial has not ended: the tutorial's data, then home as the tutorial has it
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.False(GameManager.IsTutorialEnd);
			Assert.Equal(new[] { "user_login", "tutorial", "tutorial_home" }, Calls().SkipWhile(c => c != "user_login"));
			Assert.Equal(ProgressType.Home1, SingletonClass<TutorialModel>.Instance.CurrentProgressType);
			WaitForTap(view, "Welcome aboard, Admiral.");

			// the player taps: the tutorial goes to the sortie confirmation, which loads the tutorial's sortie data
			TapScreen(view);
			var confirm = Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			Assert.Equal(new[] { "tutorial_sally_info" }, Calls());
			Assert.Equal(ProgressType.SallyInfo1, SingletonClass<TutorialModel>.Instance.CurrentProgressType);
			WaitForTap(view, "Your fleet is ready.");
			TapScreen(view);

			// the sortie button lit for the player; tapped, the sortie's manual first, then the tutorial's battle
			var sally = Game.Get<Marine.Menu.Sally.Confirm.SallyConfirmView>(Game.Get<object>(confirm, "fleetPresenter"), "view").SallyButton;
			Game.RunUntil(() => sally.GetComponents<Canvas>().Length > 0, "the sortie button to be lit");
			sally.Button().onClick.Invoke();
			Game.RunUntil(() => Marine.PopupWindowManager.IsOpened, "the sortie's manual");
			Marine.PopupWindowManager.CloseAll();
			Game.RunUntil(() => Game.Find<Marine.Battle.BattleManager>() != null, "the tutorial's battle");
			Assert.Equal(new[] { "tutorial_battle_play" }, Calls());
			Assert.Equal(ProgressType.BattlePlay1, SingletonClass<TutorialModel>.Instance.CurrentProgressType);
			Assert.False(GameManager.IsTutorialEnd);
		}
	}

	[Collection("EngineLoop")]
	public class P5TutorialEndTests : TutorialTestBase
	{
		[Fact]
		public void ANewPlayersTutorialEndsAsItsScriptSays()
		{
			// the script's steps: home's message and a tap to the sortie confirmation; there a message, a tap, the end
			var view = StartNewPlayer(
				Step(ProgressType.Home1, Event(TutorialType.Message, 0, null, "Welcome aboard, Admiral."), Event(TutorialType.Wait),
					Event(TutorialType.ChangeScene, 0, "SallyConfirm"), Event(TutorialType.End)),
				Step(ProgressType.SallyInfo1, Event(TutorialType.Message, 0, null, "That is all for now."), Event(TutorialType.Wait),
					Event(TutorialType.TutorialEnd), Event(TutorialType.End)));
			Scene<Marine.Menu.Home.HomeManager>();
			WaitForTap(view, "Welcome aboard, Admiral.");
			TapScreen(view);
			Scene<Marine.Menu.Sally.Confirm.SallyConfirmManager>();
			WaitForTap(view, "That is all for now.");
			Calls();

			// the end: told to the server, the player's data read again, home as after the tutorial
			TapScreen(view);
			Game.RunUntil(() => GameManager.IsTutorialEnd, "the tutorial's end");
			Scene<Marine.Menu.Home.HomeManager>();
			Assert.Equal(new[] { "tutorial_end", "player", "home" }, Calls().Where(c => c != "home_login_bonus"));
			Assert.True(Game.Get<TutorialPresenter>(TutorialManager.Instance, "tutorialPresenter").IsScenarioEnd);
		}
	}
}
