// Stand-in for the engine's Screen (UnityEngine): a landscape phone screen, 1334 x 750 until SetResolution.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1334;
		public static int height { get; private set; } = 750;
		public static bool fullScreen { get; set; } = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width; Screen.height = height; fullScreen = fullscreen;
		}
	}
}
