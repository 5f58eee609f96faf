// Stand-in for the engine's physics (UnityEngine): Ray, RaycastHit, Physics and the colliders. There is no
// physics world here, so a raycast hits nothing.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	public struct RaycastHit
	{
		Vector3 m_Point;
		Collider m_Collider;

		public Vector3 point { get { return m_Point; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default(RaycastHit); return false; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MeshCollider : Collider
	{
	}
}
