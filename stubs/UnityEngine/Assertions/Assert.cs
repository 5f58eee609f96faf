// Stand-in for the engine's UnityEngine.Assertions namespace: src names the namespace in using lines and
// calls none of Assert's members, so the class is empty.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
