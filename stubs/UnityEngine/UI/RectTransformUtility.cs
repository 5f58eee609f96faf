// Stand-in for the engine's RectTransformUtility (UnityEngine): converts between screen points, world points
// and a RectTransform's local space. A null camera means a screen-space overlay canvas (world = pixels).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			Vector3 p = cam.WorldToScreenPoint(worldPoint);
			return new Vector2(p.x, p.y);
		}

		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			if (rect == null) return false;
			// The line through the screen point: along +z for an overlay canvas, along the view ray with a camera.
			Vector3 origin, dir;
			if (cam == null)
			{
				origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
				dir = Vector3.forward;
			}
			else
			{
				origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
				dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f)) - origin;
			}
			// Meets the rectangle's plane (through its position, facing along its rotation).
			Vector3 normal = rect.rotation * Vector3.forward;
			float denom = Vector3.Dot(dir, normal);
			if (Mathf.Abs(denom) < 1e-6f) return false;
			float t = Vector3.Dot(rect.position - origin, normal) / denom;
			worldPoint = origin + dir * t;
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}
