// Stand-in for the engine's Camera (UnityEngine): keeps its settings and does the real point conversions
// between world, viewport and screen space from its transform; Render draws nothing.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float nearClipPlane { get; set; } = 0.3f;
		public DepthTextureMode depthTextureMode { get; set; }

		public static Camera main
		{
			get { return FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		int TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		int TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		Rect PixelRect { get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight); } }
		float Aspect { get { var r = PixelRect; return r.height > 0f ? r.width / r.height : 1f; } }

		// Half extents of the view at the given distance in front of the camera.
		void HalfExtents(float distance, out float halfW, out float halfH)
		{
			halfH = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			halfW = halfH * Aspect;
		}

		Vector3 WorldToViewportPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			HalfExtents(local.z, out float hw, out float hh);
			if (hw == 0f || hh == 0f) return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (2f * hw) + 0.5f, local.y / (2f * hh) + 0.5f, local.z);
		}

		Vector3 ViewportToWorldPoint(Vector3 position)
		{
			HalfExtents(position.z, out float hw, out float hh);
			var local = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
			return transform.position + transform.rotation * local;
		}

		Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var r = PixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = PixelRect;
			return new Vector3(r.width != 0f ? (position.x - r.x) / r.width : 0f, r.height != 0f ? (position.y - r.y) / r.height : 0f, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ScreenPointToRay(Vector3 position)
		{
			var v = ScreenToViewportPoint(position);
			var origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			if (orthographic) return new Ray(origin, transform.forward);
			// For a perspective camera this ray starts at the camera's own position and points
			// through the near-plane point. The engine's ray points the same way but starts on the
			// near plane itself.
			return new Ray(transform.position, origin - transform.position);
		}

		public void Render() { }
	}

	[Flags]
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
}
