// Stand-in for the engine's immediate drawing calls (UnityEngine): Graphics and GL. Nothing is drawn;
// the render target set and the active tier are kept.
namespace UnityEngine
{
	public static class Graphics
	{
		public static Rendering.GraphicsTier activeTier { get; set; } = Rendering.GraphicsTier.Tier1;

		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
	}
}
