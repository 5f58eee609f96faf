/*
 * Wraps Android calls made through Unity's Java bridge and builds share links that open
 * externally. The clipboard write is posted to the activity's UI thread, and the version lookup
 * reads versionName from the package manager.
 */
using UnityEngine;

namespace VELBEVEX
{
	public class PluginManager
	{
		private static AndroidJavaObject soundManager;
		
		public static void SetClipBoard(string text)
		{
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// The clipboard is set inside runOnUiThread, so the copy may complete after this
			// method returns.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
			{
				var clipboard = activity.Call<AndroidJavaObject>("getSystemService", "clipboard");
				var clipData = new AndroidJavaClass("android.content.ClipData");
				var context = clipData.CallStatic<AndroidJavaObject>("newPlainText", "simple text", text);
				clipboard.Call("setPrimaryClip", context);
			}));
		}

		public static string GetBundleVersion()
		{
			var ret = "1.0.0";
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext");
			var packageManager = context.Call<AndroidJavaObject>("getPackageManager");
			// Flag 0 requests basic package info, which includes versionName.
			var packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", context.Call<string>("getPackageName"), 0);
			ret = packageInfo.Get<string>("versionName");
			return ret;
		}

        public static void PostToTwitter(string text, string path)
        {
			// The text is URL-escaped so spaces and symbols survive as the query value.
			string url = string.Format("https://twitter.com/intent/tweet?text={0}", WWW.EscapeURL(text));

			Application.OpenURL(url);
        }

        public static void PostTextToLine(string text)
        {		
			string url = string.Format("http://line.me/R/msg/text/?{0}", WWW.EscapeURL(text));
			Application.OpenURL(url);
        }

        public static void PostImageToLine (string path)
        {
        }
	}
}
