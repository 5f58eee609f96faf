// Stand-in for the engine's UIVertex (UnityEngine): one vertex of a UI mesh (position, colour, uv).
namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Vector3 normal;
		public Color32 color;
		public Vector2 uv0;
		public Vector2 uv1;

		public static UIVertex simpleVert = new UIVertex
		{
			position = Vector3.zero,
			normal = Vector3.back,
			color = new Color32(255, 255, 255, 255),
			uv0 = Vector2.zero,
			uv1 = Vector2.zero
		};
	}
}
