// Stand-in for the engine's immediate-mode GUI (UnityEngine): GUI, GUILayout, GUIStyle, GUISkin. There is
// no screen to draw on or click, so every control draws nothing, a button is never pressed and a text
// area gives back the text it was given.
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

		public static bool Button(Rect position, string text) { return false; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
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
