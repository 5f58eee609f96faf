/*
 * Exposes, read-only, the ProcedualRandomMesh assigned in the inspector.
 */
using UnityEngine;

namespace Marine.Weather {
public class Rain : MonoBehaviour {

	[SerializeField]
	private ProcedualRandomMesh rainMesh;

	public ProcedualRandomMesh RainMesh {
		get {
			return rainMesh;
		}
	}
}
}
