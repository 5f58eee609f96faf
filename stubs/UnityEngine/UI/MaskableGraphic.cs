// Stand-in for the engine's MaskableGraphic (UnityEngine.UI): a Graphic that a Mask above it can clip.
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
		[SerializeField] private bool m_Maskable = true;

		public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
	}
}
