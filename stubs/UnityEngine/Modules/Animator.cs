// Stand-in for the engine's Animator (UnityEngine): keeps its parameters, speed, controller and the state
// last played on each layer. A state that its controller gives a clip plays over frames: a trigger that the
// controller has leads to the state of its transition, the clip's events call the methods of that name on the
// components of its object at their times, and its normalized time runs from 0 to 1 over the clip's length.
// Any other state (and every state with no controller) has zero length: from the frame after it starts, it
// reports a normalized time past its end.
using System.Collections.Generic;
using System.Linq;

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
			public AnimationClip clip;
			public float time;
			public int nextEvent;
		}

		Dictionary<string, object> parameters = new Dictionary<string, object>();
		Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();

		public float speed { get; set; } = 1f;
		RuntimeAnimatorController controller;
		// a controller set starts in its default state, when it has one
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { controller = value; if (value != null && value.defaultState != null) Play(value.defaultState, 0, 0f); }
		}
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
				clip = Clip(stateName),
			};
			// events before the time it starts from are not sent
			var c = layers[layer].clip;
			if (c != null) layers[layer].nextEvent = c.events.Count(e => e.time < normalizedTime * c.length);
		}

		AnimationClip Clip(string stateName)
		{
			AnimationClip clip = null;
			if (runtimeAnimatorController != null && stateName != null) runtimeAnimatorController.states.TryGetValue(stateName, out clip);
			return clip != null && clip.length > 0f ? clip : null;
		}

		// The animator's update: a set trigger that the controller has takes its transition, the states
		// with clips go on by the frame's time and send the events they pass.
		void Update()
		{
			if (runtimeAnimatorController == null) return;
			var trigger = runtimeAnimatorController.triggers.Keys.FirstOrDefault(t => parameters.TryGetValue(t, out var v) && v is bool b && b);
			if (trigger != null)
			{
				parameters.Remove(trigger);
				Play(runtimeAnimatorController.triggers[trigger], 0, 0f);
			}
			foreach (var s in layers.Values.ToList())
			{
				if (s.clip == null) continue;
				s.time += Time.deltaTime * speed;
				float at = s.startTime * s.clip.length + s.time;
				while (s.nextEvent < s.clip.events.Count && s.clip.events[s.nextEvent].time <= at)
				{
					var name = s.clip.events[s.nextEvent++].functionName;
					foreach (var receiver in GetComponents<MonoBehaviour>())
					{
						var m = Lifecycle.FindMethod(receiver.GetType(), name, 0);
						if (m != null) Lifecycle.Call(receiver, m, null);
					}
				}
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			LayerState s;
			if (!layers.TryGetValue(layerIndex, out s))
			{
				s = new LayerState { startFrame = Time.frameCount };
				layers[layerIndex] = s;
			}
			// A clip's state runs over its length. Zero length: the state is at its start time on the frame
			// it began and past its end after that, unless the animator is held still (speed 0).
			float t = s.startTime;
			if (s.clip != null) t += s.time / s.clip.length;
			else if (Time.frameCount > s.startFrame && speed != 0f) t = speed > 0f ? float.PositiveInfinity : float.NegativeInfinity;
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

	// An animator controller asset, in its plainest form: the state it starts in, the triggers it has, each
	// leading (from any state) to a state of the base layer, and the states that have clips. It has no state
	// machine behaviours.
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
		public Dictionary<string, string> triggers = new Dictionary<string, string>();
		public Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
	}

	// A clip: its length in seconds and its events in order of time.
	public class AnimationClip : Object
	{
		public float length;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}
}
