// Stand-in for the engine's plain asset types (UnityEngine): Font, Mesh, AudioClip, AnimationClip; blank
// placeholders that keep what is set on them.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
		public Font(string name) { m_Name = name ?? ""; }
	}

	public sealed class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; internal set; }
		public int samples { get; internal set; }
		public int channels { get; internal set; } = 1;
		public int frequency { get; internal set; } = 44100;
	}

	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public bool legacy { get; set; }
	}
}
