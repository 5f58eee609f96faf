// Stand-in for the engine's rendering module (UnityEngine.Rendering): the enums the game sets and the
// start-up splash screen, which this stand-in never shows, so it is always finished.
namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }

	public enum GraphicsTier { Tier1 = 0, Tier2 = 1, Tier3 = 2 }

	public static class SplashScreen
	{
		public static bool isFinished { get { return true; } }
	}
}
