// What the tests share: the game started as the host starts it (the server stand-in, on a free port,
// the scene table, a fresh save folder), frames run until a condition holds, and the serialized fields that
// a scene file would fill, read and set by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using VELBEVEX.Network;
using Xunit;

namespace Marine.Tests
{
	[CollectionDefinition("EngineLoop", DisableParallelization = true)]
	public class EngineLoopCollection { }

	public static class Game
	{
		static GameServer.Server server;

		public static GameServer.Server Server { get { return server; } }

		/// <summary>Starts the server stand-in on a free port, points the client's settings at it and registers the scenes, once.</summary>
		public static void Setup()
		{
			if (server != null) return;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "marine-tests-" + Guid.NewGuid().ToString("N"));
			var config = Path.Combine(AppContext.BaseDirectory, "Resources", NetworkConfig.ConfigName + ".json");
			server = GameServer.Server.FromClientConfig(config, null, Path.Combine(Application.persistentDataPath, "accounts.json"));
			server.Start(0);
			// the client's settings point at this test's server (a free port, so that test processes don't meet)
			var settings = Get<Array>(Resources.Load<NetworkConfig>(NetworkConfig.ConfigName), "settingList").GetValue(0);
			Set(settings, "hostName", "127.0.0.1:" + server.Port);
			Host.Scenes.Register();
		}

		/// <summary>The title's version text, as the start showed it.</summary>
		public static string TitleVersion { get; private set; }

		/// <summary>Whether the start asked for the user policy.</summary>
		public static bool PolicyAsked { get; private set; }

		/// <summary>What the loading screen showed on the way to the menu: its download count and description (null
		/// when the start did not pass it, as a player in the tutorial doesn't).</summary>
		public static string LoadingCount { get; private set; }

		public static string LoadingDescription { get; private set; }

		/// <summary>
		/// Starts the game as a player does, once a process: Boot, the title (a new player is entered), the start
		/// button, the user policy accepted, the loading screen's next button once its downloads are done (past the
		/// tutorial), then the menu, which opens on the first menu scene (the login bonus when there is one today,
		/// else home).
		/// </summary>
		public static void StartToMenu()
		{
			Setup();
			if (Find<Marine.Menu.MenuManager>() != null) return;
			SceneManager.LoadScene(SceneNames.Boot);
			RunUntil(() => Find<Marine.Top.TopManager>() != null, "the title");
			var top = Find<Marine.Top.TopManager>();
			var version = Get<UnityEngine.UI.Text>(top, "versionText");
			RunUntil(() => !string.IsNullOrEmpty(version.text), "the version text");
			TitleVersion = version.text;
			Tap(Get<UnityEngine.UI.Button>(top, "nextButton"));
			Func<Marine.Menu.SimpleWebPopupPresenter> popup = () => Static<Marine.Menu.SimpleWebPopupPresenter>(typeof(Marine.Menu.SimpleWebPopupPresenter), "popup");
			PolicyAsked = EngineLoop.RunUntil(() => popup() != null, 120);
			if (PolicyAsked)
			{
				Tap(Get<Marine.Menu.SimpleWebPopupView>(popup(), "view").OkButton);
			}
			RunUntil(() => Find<Marine.Menu.MenuSceneBase>() != null || Find<LoadingManager>() != null, "the loading screen or the first menu scene");
			if (Find<LoadingManager>() != null) TapThroughLoading();
			RunUntil(() => Find<Marine.Menu.MenuSceneBase>() != null, "the first menu scene");
		}

		/// <summary>The loading screen (the game shows it once the player's data is read, past the tutorial): once its
		/// downloads are done, what it shows is noted and the player taps its next button.</summary>
		public static void TapThroughLoading()
		{
			RunUntil(() => Find<LoadingManager>() != null, "the loading screen");
			var view = Get<LoadingView>(Get<LoadingPresenter>(Find<LoadingManager>(), "presenter"), "view");
			RunUntil(() => view.NextButton.gameObject.activeInHierarchy, "the loading screen's downloads");
			LoadingCount = Get<UnityEngine.UI.Text>(view, "downloadCountText").text;
			LoadingDescription = view.Description.text;
			Tap(view.NextButton);
		}

		/// <summary>
		/// The title, ready for the player's taps: once a process the game starts from Boot (a new player is
		/// entered); later calls wait until the title is back (after a logout) with its buttons wired, which
		/// TopManager does when the curtain has opened after the login.
		/// </summary>
		public static Marine.Top.TopManager StartToTitle()
		{
			Setup();
			if (!titleStarted && SingletonMonoBehaviour<GameManager>.Instance == null)
				SceneManager.LoadScene(SceneNames.Boot);
			titleStarted = true;
			Func<Marine.Top.TopManager> top = () => Find<Marine.Top.TopManager>();
			RunUntil(() => top() != null && Get<bool>(top(), "isInitialized") && !TransitionManager.IsTransition, "the title");
			TitleVersion = Get<UnityEngine.UI.Text>(top(), "versionText").text;
			return top();
		}

		static bool titleStarted;

		/// <summary>
		/// Starts the game to the menu (StartToMenu), then goes through the login bonus as the player does, until
		/// the home menu (HomeManager) is up. Once a process; later calls return at once.
		/// </summary>
		public static void StartToHome()
		{
			StartToMenu();
			if (homeReached) return;
			RunUntil(() => { TapThroughLoginBonus(); return Find<Marine.Menu.Home.HomeManager>() != null; }, "the home menu", 60f);
			// home then shows its login popups; the news is open when there is any: the player closes it
			var closed = Marine.Menu.Home.HomeModel.Instance.NewsCount == 0;
			RunUntil(() =>
			{
				var news = OpenPopup<Marine.Menu.NewsPopupPresenter>();
				if (news != null && Time.frameCount - lastTap >= 40)
				{
					lastTap = Time.frameCount;
					Tap(Get<Marine.Menu.NewsPopupView>(news, "view").CloseButton);
					closed = true;
				}
				return closed && !Marine.PopupWindowManager.IsOpened;
			}, "the home's login popups");
			// the change to home is over once the login bonus scene is unloaded and input is accepted
			RunUntil(() => Marine.Menu.MenuManager.PreviousMenu is Marine.Menu.Home.HomeManager && !Marine.Menu.MenuManager.Instance.IsChangeScene
				&& Marine.Menu.MenuManager.LoadedScenes.All(m => m == Marine.Menu.MenuManager.PreviousMenu) && AcceptsInput(), "the home menu to settle");
			homeReached = true;
		}

		/// <summary>Whether a tap reaches the game now, as UIManager enables its event system (no scene here holds one).</summary>
		public static bool AcceptsInput()
		{
			return Marine.UIManager.IsForceApply || (!Marine.UIManager.IsForceBlock && !Marine.TransitionManager.IsTransition && !NetworkManager.IsLoading);
		}

		/// <summary>
		/// A player's tap: after a frame has run, and once the object is active, its selectables enabled and interactable
		/// (as `Button.Press` asks) and on screen (as the host sees it) with input accepted, a pointer click as
		/// `host/Program.cs` gives it; the test fails when the object doesn't become so within a few seconds.
		/// </summary>
		public static void Tap(Component target)
		{
			WaitTappable(target);
			UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
		}

		/// <summary>A player's long press: pressed once the target could be tapped (see Tap), held while frames run until
		/// `held` holds (the test fails when it doesn't), then let go.</summary>
		public static void Press(Component target, Func<bool> held, string what)
		{
			WaitTappable(target);
			UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
			RunUntil(held, what);
			UnityEngine.EventSystems.ExecuteEvents.Execute(target.gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
			EngineLoop.Tick();
		}

		/// <summary>Runs frames until a player could tap the target (see Tap); the test fails when it doesn't become so.</summary>
		public static void WaitTappable(Component target)
		{
			EngineLoop.Tick();
			Assert.True(target != null, "a tap on an object that is not there");
			Func<string> why = () => !target.gameObject.activeInHierarchy ? "not active"
				: target.GetComponents<UnityEngine.UI.Selectable>().Any(s => !s.IsActive() || !s.IsInteractable()) ? "not enabled or not interactable"
				: !Host.Program.OnScreen(target) ? "not on screen" : !AcceptsInput() ? "input blocked" : null;
			EngineLoop.RunUntil(() => why() == null, 300);
			Assert.True(why() == null, "a tap on " + target.name + ": " + why());
		}

		/// <summary>The popup of type T that is open in a popup window, or null.</summary>
		public static T OpenPopup<T>() where T : Component
		{
			foreach (var popup in UnityEngine.Object.FindObjectsOfType<T>())
				if (popup.GetComponentInParent<Marine.PopupWindow>() != null) return popup;
			return null;
		}

		static bool homeReached;

		/// <summary>
		/// What the player saw of the login bonus on the way home, in order: each reward popup as "&lt;popup
		/// prefab&gt; x&lt;quantity&gt; day &lt;the day shown&gt;" and each page that asked for a tap as "tap &lt;page&gt;"
		/// (the VIP page's followed by " x&lt;quantity&gt;" a reward it shows).
		/// </summary>
		public static readonly List<string> LoginBonusSeen = new List<string>();

		/// <summary>
		/// One look at the login bonus as the player sees it: taps the close button of each reward popup that is
		/// open, and taps the screen when the page asks for it (its touch-screen prompt is showing).
		/// Returns what it tapped ("popup", "screen") or null.
		/// </summary>
		public static string TapThroughLoginBonus()
		{
			var popup = OpenPopup<Marine.Menu.LoginBonus.LoginBonusGetPopup>();
			if (popup != null)
			{
				if (Time.frameCount - lastTap < 40) return null;
				lastTap = Time.frameCount;
				LoginBonusSeen.Add(Describe(popup));
				Tap(Get<UnityEngine.UI.Button>(popup, "closeButton"));
				return "popup";
			}
			foreach (var page in UnityEngine.Object.FindObjectsOfType<Marine.Menu.LoginBonus.LoginBonusPresenterBase>())
			{
				var prompt = Get<GameObject>(page, "touchScreenEffect");
				if (prompt == null || !prompt.activeInHierarchy) continue;
				if (Time.frameCount - lastTap < 40) return null;
				lastTap = Time.frameCount;
				LoginBonusSeen.Add("tap " + page.GetType().Name + Rewards(page));
				Input.Tap(0);
				return "screen";
			}
			return null;
		}

		// what the VIP page shows its rank to receive: " x<quantity>" an item icon shown
		static string Rewards(Marine.Menu.LoginBonus.LoginBonusPresenterBase page)
		{
			if (!(page is Marine.Menu.LoginBonus.LoginBonusVIPPresenter)) return "";
			return string.Concat(Get<Marine.Menu.ItemIcon[]>(Get<object>(page, "current"), "Items").Where(i => i.gameObject.activeSelf).Select(i => " x" + Get<UnityEngine.UI.Text>(i, "quantity").text));
		}

		// the reward's quantity and the day, read back from the digit images the popup placed
		static string Describe(Marine.Menu.LoginBonus.LoginBonusGetPopup popup)
		{
			var current = Get<Marine.Menu.LoginBonus.LoginBonusGetPopup.Icon>(popup, "current");
			var number = Get<GameObject>(popup, "number");
			var sprites = Get<Sprite[]>(popup, "numSprites");
			var digits = Enumerable.Range(0, number.transform.parent.childCount).Select(i => number.transform.parent.GetChild(i))
				.Where(t => t.name == number.name + "(Clone)").Select(t => Array.IndexOf(sprites, t.GetComponentInChildren<UnityEngine.UI.Image>().sprite));
			return popup.name.Replace("(Clone)", "") + " x" + Get<UnityEngine.UI.Text>(current.item, "quantity").text + " day " + string.Concat(digits);
		}

		static int lastTap = -1000;

		/// <summary>Runs frames until `done` holds; fails the test when it doesn't within `seconds`.</summary>
		public static void RunUntil(Func<bool> done, string what, float seconds = 20f)
		{
			Assert.True(EngineLoop.RunUntil(done, (int)(seconds * 60)), "timed out waiting for " + what);
		}

		public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

		public static T Get<T>(object target, string field) { return (T)FieldOf(target, field).GetValue(target); }

		public static T Static<T>(Type type, string field)
		{
			return (T)type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
		}

		public static void Set(object target, string field, object value) { FieldOf(target, field).SetValue(target, value); }

		static FieldInfo FieldOf(object target, string field)
		{
			for (var t = target.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
			throw new ArgumentException(target.GetType().Name + " has no field " + field);
		}

		/// <summary>Runs frames until the result screen has played its animation to the given step (the state the game marks when it ends).</summary>
		public static void ResultTo(Marine.Battle.Result.BattleResultManager result, string progress)
		{
			RunUntil(() => Get<object>(result, "battleResultProgress").ToString() == progress, "the result's " + progress);
		}

		/// <summary>The result screen's next button, as the player taps it.</summary>
		public static void TapResultNext(Marine.Battle.Result.BattleResultManager result)
		{
			Tap(Get<UnityEngine.UI.Button>(result, "nextButton"));
		}

		/// <summary>
		/// The last OK of a result screen that ends on its own result (PvP, competition). The battle logic draws
		/// unseeded random numbers, so a battle is sometimes lost: then the battle's manual shows first, which the
		/// player closes.
		/// </summary>
		public static void LeaveResult(Marine.Battle.Result.BattleResultManager result)
		{
			var won = SingletonClass<Marine.Battle.BattleModel>.Instance.LogicProcessor.IsWon;
			TapResultNext(result);
			if (won) return;
			RunUntil(() => OpenPopup<Marine.ManualPopup>() != null, "the battle's manual");
			Tap(Get<UnityEngine.UI.Button>(OpenPopup<Marine.ManualPopup>(), "closeButton"));
		}
	}
}
