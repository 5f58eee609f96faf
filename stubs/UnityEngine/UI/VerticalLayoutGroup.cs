// Stand-in for the engine's VerticalLayoutGroup (UnityEngine.UI): lays children out in a column (state only).
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
