// Stand-in for the engine's ParticleSystem (UnityEngine) and its renderer: keeps its settings and its
// play state and clock (a system that does not loop stops once its duration and the particles' lifetime
// have run out); emits and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		bool m_Playing, m_Paused;
		float m_Time;          // simulated seconds at m_Since
		float m_Since;         // Time.time when m_Time was taken, while running

		internal bool m_Loop = true;
		internal float m_Duration = 5f;
		internal MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
		internal MinMaxCurve m_StartRotation = new MinMaxCurve(0f);

		public MainModule main { get { return new MainModule(this); } }

		// Plays when enabled and stops when disabled, as a system set to play on awake does.
		void OnEnable() { Play(false); }
		void OnDisable() { Stop(false); }

		public bool loop { get { return m_Loop; } set { m_Loop = value; } }

		float CurrentTime()
		{
			if (!m_Playing || m_Paused) return m_Time;
			return m_Time + (Time.time - m_Since);
		}

		bool Expired { get { return !m_Loop && CurrentTime() >= m_Duration + m_StartLifetime.constantMax; } }

		public bool isPlaying { get { return m_Playing && !m_Paused && !Expired; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var ps in Systems(withChildren))
			{
				if (ps.m_Playing && !ps.m_Paused && !ps.Expired) continue;
				if (!ps.m_Playing || ps.Expired) ps.m_Time = 0f;
				ps.m_Playing = true;
				ps.m_Paused = false;
				ps.m_Since = Time.time;
			}
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			foreach (var ps in Systems(withChildren))
			{
				if (!ps.m_Playing) continue;
				ps.m_Time = ps.CurrentTime();
				ps.m_Paused = true;
			}
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			foreach (var ps in Systems(withChildren))
			{
				ps.m_Playing = false;
				ps.m_Paused = false;
				ps.m_Time = 0f;
			}
		}

		// Moves the clock on by t seconds (from 0 when restart) and leaves the system paused there.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			foreach (var ps in Systems(withChildren))
			{
				ps.m_Time = (restart ? 0f : ps.CurrentTime()) + t;
				ps.m_Playing = true;
				ps.m_Paused = true;
			}
		}

		public struct MainModule
		{
			readonly ParticleSystem m_System;
			internal MainModule(ParticleSystem system) { m_System = system; }

			public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
			public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
			public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
			public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
		}

		public struct MinMaxCurve
		{
			float m_Max;

			public MinMaxCurve(float constant) { m_Max = constant; }

			public float constantMax { get { return m_Max; } set { m_Max = value; } }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
