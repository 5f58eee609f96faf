// Stand-in for the engine's Time (UnityEngine): frame times from the real clock, advanced by EngineLoop.
using System.Diagnostics;

namespace UnityEngine
{
	/// <summary>
	/// Frame values move forward only when BeginFrame is called, each call counting one frame and
	/// measuring the real time since the previous call.
	/// </summary>
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastFrameReal = -1;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 0.3333333f;
		public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

		internal static double RealNow { get { return s_Clock.Elapsed.TotalSeconds; } }

		internal static void BeginFrame()
		{
			double now = RealNow;
			float dt = s_LastFrameReal < 0 ? 0.02f : (float)(now - s_LastFrameReal);
			s_LastFrameReal = now;
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = System.Math.Min(dt, maximumDeltaTime) * timeScale;
			time += deltaTime;
		}
	}
}
