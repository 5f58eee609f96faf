// Stand-in for the engine's Profiler (UnityEngine.Profiling): the heap in use is the managed heap of this
// process.
namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static long usedHeapSizeLong { get { return System.GC.GetTotalMemory(false); } }
	}
}
