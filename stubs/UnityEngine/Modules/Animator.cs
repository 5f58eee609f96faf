// Stand-in for the engine's Animator (UnityEngine): keeps its parameters, speed, controller and the state
// last played on each layer. There is no clip data, so every state has zero length: from the frame after
// it starts, a running state reports a normalized time past its end.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		sealed class LayerState
		{
			public int hash;
			public int fullPathHash;
			public int startFrame;
			public float startTime;
		}

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool isInitialized { get { return isActiveAndEnabled; } }

		public static int StringToHash(string name)
		{
			// FNV-1a over the UTF-16 code units: the same name always gives the same id.
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
				return (int)h;
			}
		}

		// The stand-in's controllers carry no state machine behaviours.
		public T GetBehaviour<T>() where T : StateMachineBehaviour { return null; }

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }

		public void Play(string stateName) { Play(StringToHash(stateName), -1, float.NegativeInfinity, stateName); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer, float.NegativeInfinity, stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(StringToHash(stateName), layer, normalizedTime, stateName); }
		public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash, layer, normalizedTime, null); }

		void Play(int hash, int layer, float normalizedTime, string stateName)
		{
			if (layer < 0) layer = 0;
			LayerState current;
			layers.TryGetValue(layer, out current);
			// With no time given, a state that is already current goes on; any other starts from 0.
			if (float.IsNegativeInfinity(normalizedTime))
			{
				if (current != null && current.hash == hash) return;
				normalizedTime = 0f;
			}
			layers[layer] = new LayerState
			{
				hash = hash,
				fullPathHash = stateName != null ? StringToHash("Base Layer." + stateName) : hash,
				startFrame = Time.frameCount,
				startTime = normalizedTime,
			};
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s;
			if (!layers.TryGetValue(layerIndex, out s))
			{
				s = new LayerState { startFrame = Time.frameCount };
				layers[layerIndex] = s;
			}
			// Zero length: the state is at its start time on the frame it began and past its end after
			// that, unless the animator is held still (speed 0).
			float t = s.startTime;
			if (Time.frameCount > s.startFrame && speed != 0f) t = speed > 0f ? float.PositiveInfinity : float.NegativeInfinity;
			return new AnimatorStateInfo(s.hash, s.fullPathHash, t);
		}
	}

	public struct AnimatorStateInfo
	{
		readonly int m_Name, m_FullPath;
		readonly float m_NormalizedTime;

		internal AnimatorStateInfo(int shortNameHash, int fullPathHash, float normalizedTime)
		{
			m_Name = shortNameHash; m_FullPath = fullPathHash; m_NormalizedTime = normalizedTime;
		}

		public int shortNameHash { get { return m_Name; } }
		public float normalizedTime { get { return m_NormalizedTime; } }

		public bool IsName(string name)
		{
			int h = Animator.StringToHash(name);
			return h == m_Name || h == m_FullPath;
		}
	}

	// An animator controller asset; the stand-in has none of its states, clips or behaviours.
	public class RuntimeAnimatorController : Object
	{
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
