// Stand-in for the engine's Sprite (UnityEngine): a rect of a texture.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		readonly Texture2D m_Texture;
		readonly Rect m_Rect;

		internal Sprite() : this(new Texture2D(4, 4), new Rect(0, 0, 4, 4)) { }
		Sprite(Texture2D texture, Rect rect) { m_Texture = texture; m_Rect = rect; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture, rect); }

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		/// <summary>
		/// Always zero in this stub, unlike Unity, which returns the sprite's set borders.
		/// </summary>
		public Vector4 border { get { return Vector4.zero; } }
	}
}
