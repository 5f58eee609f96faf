/*
 * Pooled tap particle that, when enabled, steps its ParticleSystem by unscaled frame time through
 * its duration plus longest start lifetime, then calls Release.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using VELBEVEX;

namespace Marine
{
	[RequireComponent(typeof(ParticleSystem))]
	public class TapEffect : PreloadPrefab<TapEffect>
	{
		void OnEnable()
		{
			var particle = GetComponent<ParticleSystem>();
			var duration = particle.main.duration + particle.main.startLifetime.constantMax;
			this.CountupAsObservable(duration, true)
				.Subscribe(_ => { particle.Simulate(Time.unscaledDeltaTime, true, false); },
					() => { Release(); });
		}
	}
}
