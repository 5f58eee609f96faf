// Stand-in for the engine's renderers (UnityEngine): Renderer, MeshRenderer, LineRenderer and MeshFilter.
// They keep their materials, meshes and settings and draw nothing. Reading material(s) gives this
// renderer its own copies, named "<name> (Instance)", as the engine does.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = false; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); m_Instanced = false; }
		}

		public Material[] materials
		{
			get { MakeInstances(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Instanced = true; }
		}

		public Material material
		{
			get { MakeInstances(); return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); m_Instanced = true; }
		}

		void SetFirst(Material value)
		{
			// A new array each time: an Instantiate copy may share the old one.
			var a = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
			a[0] = value;
			m_Materials = a;
		}

		void MakeInstances()
		{
			if (m_Instanced) return;
			var a = new Material[m_Materials.Length];
			for (int i = 0; i < a.Length; i++)
			{
				if (m_Materials[i] == null) continue;
				a[i] = new Material(m_Materials[i]);
				a[i].name = m_Materials[i].name + " (Instance)";
			}
			m_Materials = a;
			m_Instanced = true;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[2];

		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;

		public void SetPosition(int index, Vector3 position)
		{
			var a = (Vector3[])m_Positions.Clone();
			a[index] = position;
			m_Positions = a;
		}

		public void SetPositions(Vector3[] positions)
		{
			// Sets as many positions as both the line and the array hold.
			var a = (Vector3[])m_Positions.Clone();
			Array.Copy(positions, a, Math.Min(a.Length, positions.Length));
			m_Positions = a;
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set { m_Mesh = value; m_Instanced = false; }
		}

		// The filter's own mesh: a copy of the shared mesh made on first use, or a new empty mesh.
		public Mesh mesh
		{
			get
			{
				if (!m_Instanced || m_Mesh == null)
				{
					m_Mesh = m_Mesh != null ? Object.Instantiate(m_Mesh) : new Mesh();
					m_Instanced = true;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; m_Instanced = true; }
		}
	}
}
