// Stand-in for the engine's VertexHelper (UnityEngine.UI): the vertex and index lists a Graphic fills in
// OnPopulateMesh and mesh effects rewrite in ModifyMesh.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class VertexHelper : IDisposable
	{
		private readonly List<UIVertex> m_Verts = new List<UIVertex>();
		private readonly List<int> m_Indices = new List<int>();

		public int currentVertCount { get { return m_Verts.Count; } }
		public int currentIndexCount { get { return m_Indices.Count; } }

		public void Clear()
		{
			m_Verts.Clear();
			m_Indices.Clear();
		}

		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }

		public void AddVert(UIVertex v) { m_Verts.Add(v); }

		public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
		{
			var v = UIVertex.simpleVert;
			v.position = position;
			v.color = color;
			v.uv0 = uv0;
			m_Verts.Add(v);
		}

		public void AddTriangle(int idx0, int idx1, int idx2)
		{
			m_Indices.Add(idx0);
			m_Indices.Add(idx1);
			m_Indices.Add(idx2);
		}

		// Four corners in order; two triangles 0-1-2 and 2-3-0.
		public void AddUIVertexQuad(UIVertex[] verts)
		{
			int start = m_Verts.Count;
			for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
			AddTriangle(start, start + 1, start + 2);
			AddTriangle(start + 2, start + 3, start);
		}

		// A list of triangles, three vertices each, every vertex added on its own.
		public void AddUIVertexTriangleStream(List<UIVertex> verts)
		{
			if (verts == null) return;
			int start = m_Verts.Count;
			m_Verts.AddRange(verts);
			for (int i = 0; i + 2 < verts.Count; i += 3) AddTriangle(start + i, start + i + 1, start + i + 2);
		}

		// The mesh as a triangle list: one vertex per index.
		public void GetUIVertexStream(List<UIVertex> stream)
		{
			if (stream == null) return;
			stream.Clear();
			foreach (var i in m_Indices) stream.Add(m_Verts[i]);
		}

		public void Dispose() { Clear(); }
	}
}
