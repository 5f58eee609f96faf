// The engine player's part, and no more: starts the game server stand-in (or uses one already running),
// registers which root components each scene holds, loads the scene `Boot` (or the scene named as the
// first argument) and runs frames at a device's pace, printing the game's log. A player's tap is a line on
// standard input naming the object tapped (scene objects are named after the fields that hold them, e.g.
// `nextButton`): the newest such object gets a pointer click.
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

		static void Tap(string name)
		{
			var target = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>().LastOrDefault(s => s.gameObject.name == name && s.IsActive());
			Console.WriteLine(target != null ? "tap " + name : "nothing to tap named " + name);
			if (target != null) ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
		}
	}
}
