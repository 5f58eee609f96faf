// Stand-in for the engine's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIStyle, GUISkin. The frame
// loop calls OnGUI on every live script once a frame, after LateUpdate. There is no screen to draw on, so
// every control draws nothing and a text area gives back the text it was given; a click is the stand-in-only
// GUI.Click(label) (a host tap or a test): the first button with that label in the next OnGUI pass is pressed.
using System;

namespace UnityEngine
{
	public class GUIStyle
	{
		public TextAnchor alignment { get; set; }
	}

	public class GUISkin
	{
		public GUIStyle box { get; } = new GUIStyle();
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static GUISkin skin { get; set; } = new GUISkin();

		static string s_Click;

		// stand-in only: the button labelled so is pressed in the next OnGUI pass (a click not taken then is lost)
		public static void Click(string label) { s_Click = label; }

		internal static bool Pressed(string text)
		{
			if (s_Click == null || s_Click != text) return false;
			s_Click = null;
			return true;
		}

		// the frame's OnGUI pass (EngineLoop)
		internal static void Pass()
		{
			Lifecycle.RunUpdates("OnGUI");
			s_Click = null;
		}

		public static bool Button(Rect position, string text) { return Pressed(text); }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Pressed(text); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static void FlexibleSpace() { }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public class HorizontalScope : IDisposable
		{
			public HorizontalScope(params GUILayoutOption[] options) { }
			public void Dispose() { }
		}

		public class VerticalScope : IDisposable
		{
			public VerticalScope(params GUILayoutOption[] options) { }
			public void Dispose() { }
		}
	}
}
