// Stand-in for the engine's RawImage (UnityEngine.UI): shows a Texture through a uv rectangle; its mesh is one
// quad with those uvs.
namespace UnityEngine.UI
{
	/// <summary>
	/// A new texture marks both the vertices and the material dirty, while a new uvRect marks only
	/// the vertices; setting an equal value does nothing.
	/// </summary>
	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		[SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture
		{
			get { return m_Texture; }
			set
			{
				if (m_Texture == value) return;
				m_Texture = value;
				SetVerticesDirty();
				SetMaterialDirty();
			}
		}

		public Rect uvRect
		{
			get { return m_UVRect; }
			set
			{
				if (m_UVRect == value) return;
				m_UVRect = value;
				SetVerticesDirty();
			}
		}

		public override Texture mainTexture
		{
			get
			{
				if (m_Texture != null) return m_Texture;
				if (m_Material != null && m_Material.mainTexture != null) return m_Material.mainTexture;
				return s_WhiteTexture;
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			var r = GetPixelAdjustedRect();
			var uv = m_UVRect;
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.xMin, uv.yMin));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.xMin, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.xMax, uv.yMax));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.xMax, uv.yMin));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}
	}
}
