// What the tests share: the game started as the host starts it (the server stand-in on the settings' port,
// the scene table, a fresh save folder), frames run until a condition holds, and the serialized fields that
// a scene file would fill, read and set by name.
using System;
using System.IO;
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

		/// <summary>Starts the server stand-in on the port the client's settings name and registers the scenes, once.</summary>
		public static void Setup()
		{
			if (server != null) return;
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "marine-tests-" + Guid.NewGuid().ToString("N"));
			var config = Path.Combine(AppContext.BaseDirectory, "Resources", NetworkConfig.ConfigName + ".json");
			server = GameServer.Server.FromClientConfig(config, null, Path.Combine(Application.persistentDataPath, "accounts.json"));
			server.Start(GameServer.Server.ConfigPort(config));
			Host.Scenes.Register();
		}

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
	}
}
