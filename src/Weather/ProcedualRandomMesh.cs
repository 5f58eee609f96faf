/*
 * Builds a mesh of separate random triangles, each with its own three vertices and no shared
 * edges. The mesh is built only when Initialize is called, so changes to the properties take
 * effect on the next call.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Weather {
/// <summary>
/// This component generates a mesh at start. Attach this to an object and assign a material to its renderer
/// If not assigned, default values will be used
/// </summary>
[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
public class ProcedualRandomMesh : MonoBehaviour {
	
	[SerializeField] private int triangleCount = 15000;	
	[SerializeField] private Vector3 meshScale = Vector3.one;
	[SerializeField] private float triangleScale = 2.0f;
	
	public int TriangleCount {
		get {
			return triangleCount;
		}
		set {
			triangleCount = value;
		}
	}

	public Vector3 MeshScale {
		get {
			return meshScale;
		}
		set {
			meshScale = value;
		}
	}

	public float TriangleScale {
		get {
			return triangleScale;
		}
		set {
			triangleScale = value;
		}
	}

	public void Initialize() {
		List<Vector3> vertices 	= new List<Vector3>();
		List<int> indices = new List<int>();
		
		int currentIndex = 0;
		for (int i = 0; i<triangleCount; i++) {	
			// The base point is uniform in a box centred on the origin: each axis runs from -0.5
			// to 0.5 and is then scaled by meshScale. For example, meshScale (10,20,10) gives y
			// between -10 and 10.
			Vector3 point = Vector3.Scale(new Vector3(Random.value, Random.value, Random.value) - Vector3.one*0.5f, meshScale);
			
			// The other two corners share the base point's y and are offset by up to plus or minus
			// triangleScale/2 on x and z, so every triangle is flat and horizontal.
			Vector3 point2 = point + new Vector3(Random.value-0.5f, 0.0f, Random.value-0.5f)*triangleScale;
			Vector3 point3 = point + new Vector3(Random.value-0.5f, 0.0f, Random.value-0.5f)*triangleScale;
			
			
			// Indices follow vertex order with no reuse, so n triangles need 3n vertices; the
			// default 15000 gives 45000.
			indices.Add(currentIndex);
			indices.Add(currentIndex+1);
			indices.Add(currentIndex+2);
			vertices.Add(point);
			vertices.Add(point2);
			vertices.Add(point3);
			
			currentIndex+=3;
		}
		
		MeshFilter mf 	= GetComponent<MeshFilter>();
		
		// MeshFilter.mesh returns this object's own mesh instance, so the shared mesh asset is not
		// altered.
		Mesh proceduralMesh = mf.mesh;
		
		// Triangles are cleared before the vertices are replaced, so the old indices never point
		// past a shorter new vertex array.
		proceduralMesh.triangles = null;

		proceduralMesh.vertices = vertices.ToArray();
		
		proceduralMesh.triangles = indices.ToArray();
	}
	
	
}
}
