// Stand-in for the engine's coroutines and yield instructions (UnityEngine): Coroutine, YieldInstruction,
// WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame, WaitUntil, WaitWhile,
// CustomYieldInstruction; the scheduler steps them on the stand-in frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal int m_LastFrame = -1;
		internal object m_Wait;        // what the top routine yielded
		internal float m_Until;        // for WaitForSeconds
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		float m_Until = -1f;
		public float waitTime { get; set; }
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_Until < 0f) m_Until = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < m_Until) return true;
				m_Until = -1f;
				return false;
			}
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return !m_Predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting { get { return m_Predicate(); } }
	}

	// The scheduler: yield null -> next frame (after Update); WaitForSeconds -> scaled time;
	// WaitForEndOfFrame -> after LateUpdate; Coroutine / AsyncOperation -> until done; IEnumerator -> nested.
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_Running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_Running.Add(co);
			Step(co);
			return co;
		}

		static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Stack.Clear();
			s_Running.Remove(co);
		}

		static void Step(Coroutine co)
		{
			co.m_LastFrame = Time.frameCount;
			while (!co.m_Done)
			{
				if (co.m_Stack.Count == 0) { Finish(co); return; }
				var top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); return; }
				if (co.m_Done) return;
				if (!moved) { co.m_Stack.Pop(); continue; }
				var cur = top.Current;
				if (cur is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				if (cur is Coroutine other && other.m_Done) continue;
				if (cur is AsyncOperation op && op.isDone) { co.m_Wait = null; return; }
				co.m_Wait = cur;
				if (cur is WaitForSeconds ws) co.m_Until = Time.time + ws.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			var w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w is Coroutine other) return other.m_Done;
			if (w is AsyncOperation op) return op.isDone;
			if (co.m_LastFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_Until;
			return true;
		}

		internal static void Run(bool endOfFrame)
		{
			foreach (var co in s_Running.ToArray())
			{
				if (co.m_Done) continue;
				var o = co.m_Owner;
				if (o.m_Destroyed || !o.m_GameObject.IsLive) { Finish(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine co)
		{
			if (co != null && co.m_Owner == owner) Finish(co);
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var co in s_Running.ToArray()) if (ReferenceEquals(co.m_Owner, owner)) Finish(co);
		}
	}
}
