// Stand-in for the engine's Text (UnityEngine.UI): a label; keeps text, font, size and spacing. With no font
// rasteriser, a glyph is fontSize high and fontSize wide (CJK and other full-width characters) or half of
// that (the rest); preferredWidth/preferredHeight and the mesh (one quad per visible glyph, corners
// top-left, top-right, bottom-right, bottom-left) follow from that, lines wrapping at the rect's width.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private static readonly Regex s_RichTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

		[SerializeField] private Font m_Font;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private float m_LineSpacing = 1f;
		[SerializeField] private bool m_RichText = true;
		[SerializeField] protected string m_Text = "";

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				var v = value ?? "";
				if (m_Text == v) return;
				m_Text = v;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public Font font
		{
			get { return m_Font; }
			set
			{
				if (m_Font == value) return;
				m_Font = value;
				SetAllDirty();
			}
		}

		public int fontSize
		{
			get { return m_FontSize; }
			set
			{
				if (m_FontSize == value) return;
				m_FontSize = value;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public float lineSpacing
		{
			get { return m_LineSpacing; }
			set
			{
				if (m_LineSpacing == value) return;
				m_LineSpacing = value;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public bool supportRichText
		{
			get { return m_RichText; }
			set
			{
				if (m_RichText == value) return;
				m_RichText = value;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		public virtual float preferredWidth
		{
			get
			{
				float max = 0f;
				foreach (var line in Layout(0f)) max = Mathf.Max(max, LineWidth(line));
				return max;
			}
		}

		public virtual float preferredHeight
		{
			get
			{
				var rt = rectTransform;
				return Layout(rt != null ? rt.rect.width : 0f).Count * LineHeight;
			}
		}

		private float LineHeight { get { return m_FontSize * m_LineSpacing; } }

		private static bool IsWide(char c)
		{
			return c >= '\u2E80' && !(c >= '\uFF61' && c <= '\uFFDC');
		}

		private float Advance(char c) { return IsWide(c) ? m_FontSize : m_FontSize * 0.5f; }

		private float LineWidth(string line)
		{
			float w = 0f;
			foreach (var c in line) w += Advance(c);
			return w;
		}

		// The shown text (rich-text tags removed) split into lines at '\n' and, when width > 0, wherever the
		// next glyph would pass width.
		private List<string> Layout(float width)
		{
			var shown = m_RichText ? s_RichTag.Replace(m_Text ?? "", "") : (m_Text ?? "");
			var lines = new List<string>();
			foreach (var raw in shown.Replace("\r", "").Split('\n'))
			{
				int start = 0;
				float w = 0f;
				for (int i = 0; i < raw.Length; i++)
				{
					float a = Advance(raw[i]);
					if (width > 0f && w + a > width && i > start)
					{
						lines.Add(raw.Substring(start, i - start));
						start = i;
						w = 0f;
					}
					w += a;
				}
				lines.Add(raw.Substring(start));
			}
			return lines;
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			var r = GetPixelAdjustedRect();
			Color32 c = color;
			float top = r.yMax;
			foreach (var line in Layout(r.width))
			{
				float x = r.xMin;
				foreach (var ch in line)
				{
					float a = Advance(ch);
					if (!char.IsWhiteSpace(ch))
					{
						int start = vh.currentVertCount;
						vh.AddVert(new Vector3(x, top), c, new Vector2(0f, 1f));
						vh.AddVert(new Vector3(x + a, top), c, new Vector2(1f, 1f));
						vh.AddVert(new Vector3(x + a, top - m_FontSize), c, new Vector2(1f, 0f));
						vh.AddVert(new Vector3(x, top - m_FontSize), c, new Vector2(0f, 0f));
						vh.AddTriangle(start, start + 1, start + 2);
						vh.AddTriangle(start + 2, start + 3, start);
					}
					x += a;
				}
				top -= LineHeight;
			}
		}
	}
}
