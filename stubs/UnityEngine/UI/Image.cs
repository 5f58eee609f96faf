// Stand-in for the engine's Image (UnityEngine.UI): shows a Sprite; keeps sprite, type and fillAmount, sizes
// itself to the sprite (SetNativeSize), and builds one quad (Simple and others) or nine (Sliced) as its mesh.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }

		[SerializeField] private Sprite m_Sprite;
		[SerializeField] private Type m_Type = Type.Simple;
		[SerializeField] private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set
			{
				if (m_Sprite == value) return;
				m_Sprite = value;
				SetAllDirty();
			}
		}

		public Type type
		{
			get { return m_Type; }
			set
			{
				if (m_Type == value) return;
				m_Type = value;
				SetVerticesDirty();
			}
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set
			{
				float v = Mathf.Clamp01(value);
				if (m_FillAmount == v) return;
				m_FillAmount = v;
				SetVerticesDirty();
			}
		}

		public override Texture mainTexture
		{
			get
			{
				if (m_Sprite != null && m_Sprite.texture != null) return m_Sprite.texture;
				if (m_Material != null && m_Material.mainTexture != null) return m_Material.mainTexture;
				return s_WhiteTexture;
			}
		}

		// Sizes the rect to the sprite's pixel size.
		public virtual void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			var r = m_Sprite.rect;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(r.width, r.height);
			SetAllDirty();
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			if (m_Sprite == null || m_Type != Type.Sliced)
			{
				base.OnPopulateMesh(vh);
				return;
			}

			// Sliced: the rect cut by the sprite's borders (left, bottom, right, top) into a 3x3 grid, one quad
			// per cell, column by column from the left, each column from the bottom.
			var r = GetPixelAdjustedRect();
			var border = m_Sprite.border;
			var size = m_Sprite.rect.size;
			float[] xs = { r.xMin, r.xMin + border.x, r.xMax - border.z, r.xMax };
			float[] ys = { r.yMin, r.yMin + border.y, r.yMax - border.w, r.yMax };
			float[] us = { 0f, size.x > 0 ? border.x / size.x : 0f, size.x > 0 ? 1f - border.z / size.x : 1f, 1f };
			float[] vs = { 0f, size.y > 0 ? border.y / size.y : 0f, size.y > 0 ? 1f - border.w / size.y : 1f, 1f };
			Color32 c = color;
			vh.Clear();
			for (int x = 0; x < 3; x++)
			{
				for (int y = 0; y < 3; y++)
				{
					int start = vh.currentVertCount;
					vh.AddVert(new Vector3(xs[x], ys[y]), c, new Vector2(us[x], vs[y]));
					vh.AddVert(new Vector3(xs[x], ys[y + 1]), c, new Vector2(us[x], vs[y + 1]));
					vh.AddVert(new Vector3(xs[x + 1], ys[y + 1]), c, new Vector2(us[x + 1], vs[y + 1]));
					vh.AddVert(new Vector3(xs[x + 1], ys[y]), c, new Vector2(us[x + 1], vs[y]));
					vh.AddTriangle(start, start + 1, start + 2);
					vh.AddTriangle(start + 2, start + 3, start);
				}
			}
		}
	}
}
