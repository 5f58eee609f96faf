// Stand-in for the engine's CanvasRenderer (UnityEngine): the per-graphic render state; keeps the colour and
// alpha that Graphic.CrossFadeAlpha fades. Nothing is drawn.
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		private Color m_Color = Color.white;

		public Color GetColor() { return m_Color; }
		public void SetColor(Color color) { m_Color = color; }
		public float GetAlpha() { return m_Color.a; }
		public void SetAlpha(float alpha) { m_Color.a = alpha; }
	}
}
