// The engine player's part, and no more: starts the game server stand-in (or uses one already running),
// registers which root components each scene holds, loads the scene `Boot` (or the scene named as the
// first argument) and runs frames at a device's pace, printing the game's log.
//   dotnet run --project host [-- <Scene>]
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var config = GameServer.Server.FindClientConfig();
			var server = GameServer.Server.FromClientConfig(config);
			try
			{
				server.Start(GameServer.Server.ConfigPort(config));
				Console.WriteLine("game server stand-in on " + server.BaseUrl);
			}
			catch (Exception e)
			{
				server = null;
				Console.WriteLine("using the game server already running (" + e.Message + ")");
			}

			Scenes.Register();
			SceneManager.LoadScene(args.Length > 0 ? args[0] : Marine.SceneNames.Boot);
			while (true)
			{
				EngineLoop.Tick();
			}
		}
	}
}
