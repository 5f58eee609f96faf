// Stand-in for the engine's SystemInfo (UnityEngine): a description of the machine the stand-in runs on.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}
}
