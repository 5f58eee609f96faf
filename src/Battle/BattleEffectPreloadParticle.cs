/*
 * Releases a preloaded particle effect once its ParticleSystem stops playing, checking every frame
 * and starting a fresh check each time the object is enabled.
 */
using System;
using VELBEVEX;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Battle
{
    [RequireComponent(typeof(ParticleSystem))]
    public class BattleEffectPreloadParticle : PreloadPrefab<BattleEffectPreloadParticle>
    {
        private void OnEnable()
        {
            var particle = GetComponent<ParticleSystem>();

            // Take(1) ends the check on the first frame the particle is not playing, so Release
            // runs once per enable.
            this.UpdateAsObservable()
                .Where(_ => !particle.isPlaying)
                .Take(1)
                .Subscribe(_ => Release());
        }
    }
}
