// Stand-in for the engine's plain asset types (UnityEngine): Font, Mesh, AudioClip; blank
// placeholders that keep what is set on them.
namespace UnityEngine
{
	public class Font : Object
	{
		public Font() { }
	}

	public sealed class Mesh : Object
	{
		public Mesh() { }
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; internal set; }
	}
}
