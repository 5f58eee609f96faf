// Stand-in for the engine's GridLayoutGroup (UnityEngine.UI): lays children out in cells of cellSize
// (state only).
namespace UnityEngine.UI
{
	public class GridLayoutGroup : LayoutGroup
	{
		[SerializeField] protected Vector2 m_CellSize = new Vector2(100f, 100f);

		public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
	}
}
