// Stand-in for the engine's lighting and scene render settings (UnityEngine): Light, LensFlare,
// RenderSettings, QualitySettings, LODGroup. They keep what is set and light nothing.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float shadowStrength { get; set; } = 1f;
		public LightShadows shadows { get; set; } = LightShadows.None;
	}

	public class LensFlare : Behaviour
	{
	}

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static Rendering.AmbientMode ambientMode { get; set; } = Rendering.AmbientMode.Skybox;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Material skybox { get; set; }
	}

	public static class QualitySettings
	{
		static int s_Level;

		/// <summary>
		/// This only remembers the index. Unlike the engine, it applies none of that quality
		/// level's settings, so everything quality-driven stays as it was.
		/// </summary>
		public static void SetQualityLevel(int index) { s_Level = index; }
	}

	public struct LOD
	{
		public Renderer[] renderers;
	}

	public class LODGroup : Component
	{
		LOD[] m_LODs = new LOD[0];

		public LOD[] GetLODs() { return (LOD[])m_LODs.Clone(); }
		public void SetLODs(LOD[] lods) { m_LODs = (LOD[])lods.Clone(); }
	}
}
