// Stand-in for the engine's Sprite (UnityEngine): a rect of a texture with a pivot.
namespace UnityEngine
{
	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public sealed class Sprite : Object
	{
		Texture2D m_Texture;
		Rect m_Rect;
		Vector2 m_Pivot;
		float m_PixelsPerUnit = 100f;

		internal Sprite() : this(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f), 100f) { }
		Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			m_Texture = texture; m_Rect = rect; m_Pivot = pivot; m_PixelsPerUnit = pixelsPerUnit;
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite(texture, rect, pivot, pixelsPerUnit); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return new Sprite(texture, rect, pivot, pixelsPerUnit); }

		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		// in pixels from the rect's bottom-left, as the engine reports it
		public Vector2 pivot { get { return new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height); } }
		public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
		public Vector4 border { get { return Vector4.zero; } }
	}
}
