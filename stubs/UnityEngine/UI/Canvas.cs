// Stand-in for the engine's Canvas (UnityEngine): the root of a UI hierarchy; keeps its sorting and camera
// settings. Nothing is drawn.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		[SerializeField] private int m_SortingOrder;
		[SerializeField] private string m_SortingLayerName = "Default";
		[SerializeField] private bool m_OverrideSorting;
		[SerializeField] private Camera m_Camera;

		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }
		public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
	}
}
