// Stand-in for the engine's HorizontalOrVerticalLayoutGroup (UnityEngine.UI): a layout group with spacing.
namespace UnityEngine.UI
{
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;

		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
	}
}
