// The engine player's part, and no more: starts the game server stand-in (or uses one already running),
// registers which root components each scene holds, loads the scene `Boot` (or the scene named as the
// first argument) and runs frames at a device's pace, printing the game's log. A player's tap is a line on
// standard input naming the object tapped (scene objects are named after the fields that hold them, e.g.
// `nextButton`): the newest such object gets a pointer click, else an OnGUI button with that label is clicked;
// `screen` taps the screen itself, `hold NAME` presses the object long. Popups count as on screen only when opened in a popup window.
//   dotnet run --project host [-- <Scene>]
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var config = GameServer.Server.FindClientConfig();
			var server = GameServer.Server.FromClientConfig(config, null, System.IO.Path.Combine(AppContext.BaseDirectory, "accounts.json"));
			// a player entered here has not ended the tutorial (login's is_tutorial_end), which leads the game into it
			server.NewPlayersInTutorial = true;
			try
			{
				server.Start(GameServer.Server.ConfigPort(config));
				Console.WriteLine("game server stand-in on " + server.BaseUrl);
			}
			catch (Exception e)
			{
				Console.WriteLine("using the game server already running (" + e.Message + ")");
			}

			var taps = new ConcurrentQueue<string>();
			new Thread(() => { string line; while ((line = Console.ReadLine()) != null) taps.Enqueue(line.Trim()); }) { IsBackground = true }.Start();

			Scenes.Register();
			SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("scene " + scene.name + " loaded");
			SceneManager.LoadScene(args.Length > 0 ? args[0] : Marine.SceneNames.Boot);
			while (true)
			{
				string name;
				while (taps.TryDequeue(out name)) Tap(name);
				EngineLoop.Tick();
			}
		}

		// A popup is on screen when it is opened in a popup window; a popup that another object holds as its template
		// (a scene-made child here, a prefab in the game's scenes) is not. GetComponents: a scene-made object that
		// is asked for a component it lacks would give one.
		public static bool OnScreen(Component c)
		{
			var popup = false;
			for (var t = c.transform; t != null; t = t.parent)
			{
				if (popup && t.GetComponents<Marine.PopupWindow>().Length > 0) return true;
				if (t.GetComponents<Marine.PopupPresenterBase>().Length > 0) { if (popup) return false; popup = true; }
			}
			return !popup;
		}

		static void Tap(string name)
		{
			// `screen`: a tap on the screen itself (the mouse button down for a frame), e.g. the login bonus's "touch the screen"
			if (name == "screen") { Console.WriteLine("tap the screen"); Input.Tap(0); return; }
			// `hold NAME`: a long press (down, frames for 0.8 s, up), e.g. on a ship's icon for its detail
			var hold = name.StartsWith("hold ");
			if (hold) name = name.Substring(5);
			var target = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>().LastOrDefault(s => s.gameObject.name == name && s.IsActive() && OnScreen(s));
			if (hold && target != null)
			{
				Console.WriteLine("hold " + name);
				ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);
				for (var i = 0; i < 48; i++) EngineLoop.Tick();
				ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);
				return;
			}
			Console.WriteLine(target != null ? "tap " + name : "no UI object named " + name + ": OnGUI click");
			if (target != null) ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			else GUI.Click(name);
		}
	}
}
