// Stand-in for the engine's HorizontalLayoutGroup (UnityEngine.UI): lays children out in a row (state only).
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
