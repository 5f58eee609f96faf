// Stand-in for the engine's Shadow effect (UnityEngine.UI): adds a copy of the mesh under the graphic, moved
// by effectDistance and tinted effectColor.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Shadow : BaseMeshEffect
	{
		[SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
		[SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
		[SerializeField] private bool m_UseGraphicAlpha = true;

		public Color effectColor
		{
			get { return m_EffectColor; }
			set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		public Vector2 effectDistance
		{
			get { return m_EffectDistance; }
			set { m_EffectDistance = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		public bool useGraphicAlpha
		{
			get { return m_UseGraphicAlpha; }
			set { m_UseGraphicAlpha = value; if (graphic != null) graphic.SetVerticesDirty(); }
		}

		// Appends to output a copy of source shifted by (x, y) in the effect colour.
		protected void ApplyShadow(List<UIVertex> source, List<UIVertex> output, Color32 color, float x, float y)
		{
			foreach (var original in source)
			{
				var v = original;
				v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
				var c = color;
				if (m_UseGraphicAlpha) c.a = (byte)(c.a * original.color.a / 255);
				v.color = c;
				output.Add(v);
			}
		}

		// The copies are drawn first so that the original mesh stays on top.
		protected virtual void AddCopies(List<UIVertex> source, List<UIVertex> output)
		{
			ApplyShadow(source, output, effectColor, m_EffectDistance.x, m_EffectDistance.y);
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive()) return;
			var source = new List<UIVertex>();
			vh.GetUIVertexStream(source);
			var output = new List<UIVertex>();
			AddCopies(source, output);
			output.AddRange(source);
			vh.Clear();
			vh.AddUIVertexTriangleStream(output);
		}
	}
}
