// Stand-in for the engine's Graphic (UnityEngine.UI): base of the UI visuals; keeps colour, material and
// raycast state and dirty flags, and builds its mesh through a VertexHelper. Nothing is drawn: the
// stand-in-only Rebuild() builds the mesh now (OnPopulateMesh, then the IMeshModifier components) and
// returns it.
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private static Material s_DefaultUI;
		protected static Texture2D s_WhiteTexture = Texture2D.whiteTexture;

		[SerializeField] protected Material m_Material;
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		private bool m_VertsDirty = true;
		private bool m_MaterialDirty = true;
		private bool m_LayoutDirty = true;
		private Coroutine m_Fade;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default"));
				return s_DefaultUI;
			}
		}

		public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultMaterial; }
			set
			{
				if (m_Material == value) return;
				m_Material = value;
				SetMaterialDirty();
			}
		}

		public virtual Texture mainTexture { get { return s_WhiteTexture; } }

		public virtual Color color
		{
			get { return m_Color; }
			set
			{
				if (m_Color == value) return;
				m_Color = value;
				SetVerticesDirty();
			}
		}

		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public CanvasRenderer canvasRenderer
		{
			get
			{
				var r = GetComponent<CanvasRenderer>();
				return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
			}
		}

		public virtual void SetAllDirty()
		{
			SetLayoutDirty();
			SetVerticesDirty();
			SetMaterialDirty();
		}

		public virtual void SetLayoutDirty() { m_LayoutDirty = true; }
		public virtual void SetVerticesDirty() { m_VertsDirty = true; }
		public virtual void SetMaterialDirty() { m_MaterialDirty = true; }

		// Stand-in only: whether the mesh has changed since the last Rebuild().
		public bool verticesDirty { get { return m_VertsDirty; } }

		public Rect GetPixelAdjustedRect()
		{
			var rt = rectTransform;
			return rt != null ? rt.rect : new Rect();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			SetAllDirty();
		}

		// The default mesh: one quad over the rect, corners bottom-left, top-left, top-right, bottom-right.
		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			var r = GetPixelAdjustedRect();
			Color32 c = color;
			vh.Clear();
			vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
			vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
			vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
			vh.AddTriangle(0, 1, 2);
			vh.AddTriangle(2, 3, 0);
		}

		// Stand-in only: builds the mesh now as the engine would before drawing, and returns it.
		public VertexHelper Rebuild()
		{
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			foreach (var c in GetComponents<Component>())
			{
				var modifier = c as IMeshModifier;
				if (modifier != null) modifier.ModifyMesh(vh);
			}
			m_VertsDirty = false;
			m_MaterialDirty = false;
			m_LayoutDirty = false;
			return vh;
		}

		// Fades the renderer's alpha (not color) to alpha over duration seconds.
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			var r = canvasRenderer;
			if (m_Fade != null) { StopCoroutine(m_Fade); m_Fade = null; }
			if (duration <= 0f || !isActiveAndEnabled)
			{
				r.SetAlpha(alpha);
				return;
			}
			m_Fade = StartCoroutine(Fade(r, r.GetAlpha(), alpha, duration, ignoreTimeScale));
		}

		private IEnumerator Fade(CanvasRenderer r, float from, float to, float duration, bool ignoreTimeScale)
		{
			float elapsed = 0f;
			while (elapsed < duration)
			{
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				r.SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
				yield return null;
			}
			r.SetAlpha(to);
			m_Fade = null;
		}
	}
}
