// Stand-in for the engine's device services (UnityEngine): Handheld (full-screen movie) and
// TouchScreenKeyboard. There is no screen or keyboard: a movie plays nothing and ends at once; a keyboard
// keeps its text and is done when it is closed.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }

	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
		}
	}

	public class TouchScreenKeyboard
	{
		bool m_Active = true;

		public string text { get; set; }
		public bool done { get; private set; }
		public bool wasCanceled { get; private set; }

		public bool active
		{
			get { return m_Active; }
			set
			{
				// Closing an open keyboard from code cancels it.
				if (m_Active && !value) { done = true; wasCanceled = true; }
				m_Active = value;
			}
		}

		public static TouchScreenKeyboard Open(string text) { return new TouchScreenKeyboard { text = text ?? "" }; }
	}
}
