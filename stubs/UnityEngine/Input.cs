// Stand-in for the engine's Input (UnityEngine): no keys, buttons or touches are pressed; tests may set the
// touches and the mouse position, and tap the mouse button (setters and Tap: stand-in only).
namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27, A = 97, D = 100, E = 101, Q = 113, S = 115, W = 119, Z = 122,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
	}

	public static class Input
	{
		static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } set { s_Touches = value ?? new Touch[0]; } }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		static int s_TapButton = -1, s_TapFrame = -1;

		// stand-in only: the player taps the button: it goes down in the next frame and up in the frame after
		public static void Tap(int button) { s_TapButton = button; s_TapFrame = Time.frameCount + 1; }

		public static bool GetMouseButton(int button) { return button == s_TapButton && Time.frameCount == s_TapFrame; }
		public static bool GetMouseButtonDown(int button) { return button == s_TapButton && Time.frameCount == s_TapFrame; }
		public static bool GetMouseButtonUp(int button) { return button == s_TapButton && Time.frameCount == s_TapFrame + 1; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static void ResetInputAxes() { }
	}
}
