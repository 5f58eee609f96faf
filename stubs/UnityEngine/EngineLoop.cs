// Stand-in for the engine player's frame loop (stand-in only, no counterpart in the engine's API):
// the host and tests call Start() once, then Tick() for each frame or RunUntil(...).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static bool s_Started, s_AfterSceneLoadDone;
		static readonly List<MethodInfo> s_AfterSceneLoad = new List<MethodInfo>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static double s_LastTickReal = -1;
		// things polled at the start of each frame (web requests, async loads); return true when finished
		internal static readonly List<Func<bool>> s_Pollers = new List<Func<bool>>();

		// Finds the [RuntimeInitializeOnLoadMethod] methods of the loaded assemblies; they run in the first frame,
		// after its scene load (Tick calls Start if the host did not). Only the first call counts.
		public static void Start()
		{
			if (s_Started) return;
			s_Started = true;
			var list = new List<MethodInfo>();
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				var n = a.GetName().Name;
				if (a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft") || n.StartsWith("xunit")) continue;
				foreach (var t in Lifecycle.SafeTypes(a))
					foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() != null && m.GetParameters().Length == 0) list.Add(m);
					}
			}
			s_AfterSceneLoad.AddRange(list);
		}

		static void Invoke(MethodInfo m)
		{
			try { m.Invoke(null, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		// Runs one frame: pending scene loads, finished web requests and loads, Start, Update,
		// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then the Destroy calls that are due.
		// Frames are paced to Application.targetFrameRate (60 when unset), as a device would.
		public static void Tick()
		{
			Start();
			Pace();
			Time.BeginFrame();
			SceneManager.ProcessPending();
			if (!s_AfterSceneLoadDone)
			{
				s_AfterSceneLoadDone = true;
				foreach (var m in s_AfterSceneLoad) Invoke(m);
			}
			foreach (var p in s_Pollers.ToArray())
			{
				bool done;
				try { done = p(); }
				catch (Exception e) { Debug.LogException(e); done = true; }
				if (done) s_Pollers.Remove(p);
			}
			Lifecycle.RunStarts();
			Lifecycle.RunUpdates("Update");
			Coroutines.Run(false);
			Lifecycle.RunUpdates("LateUpdate");
			GUI.Pass();
			Coroutines.Run(true);
			RunDestroys();
		}

		// Runs frames until done() is true (checked before each frame) or maxFrames have run; returns done().
		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done()) return true;
				Tick();
			}
			return done();
		}

		static void Pace()
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
			double now = Time.RealNow;
			if (s_LastTickReal >= 0)
			{
				double wait = s_LastTickReal + 1.0 / fps - now;
				if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
			}
			s_LastTickReal = Time.RealNow;
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, delay > 0 ? Time.time + delay : float.NegativeInfinity));
		}

		static void RunDestroys()
		{
			foreach (var e in s_Destroys.ToArray())
			{
				if (e.Value > Time.time) continue;
				s_Destroys.Remove(e);
				if (e.Key) e.Key.DestroyNow();
			}
		}
	}
}
