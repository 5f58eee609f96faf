// Stand-in for the engine's Application (UnityEngine): paths (persistentDataPath under the user's home,
// settable by tests: stand-in only), platform (Android unless set), log callback, OpenURL and Quit recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		static string s_PersistentDataPath;

		// settable: stand-in only (tests point it at a temporary folder)
		public static string persistentDataPath
		{
			get
			{
				if (s_PersistentDataPath == null)
					persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".enginestandin", productName);
				return s_PersistentDataPath;
			}
			set { s_PersistentDataPath = value; Directory.CreateDirectory(value); }
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string absoluteURL { get { return ""; } }
		public static string productName { get; set; } = "Marine";

		// settable: stand-in only
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		// stand-in only: what OpenURL and Quit were asked
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled { get; private set; }

		public static void OpenURL(string url) { OpenedUrls.Add(url); }
		public static void Quit()
		{
			QuitCalled = true;
			Lifecycle.Broadcast("OnApplicationQuit", null);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}
}
