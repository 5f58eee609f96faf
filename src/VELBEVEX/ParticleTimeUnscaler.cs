/*
 * While enabled, advances the attached particle system each frame by unscaled delta time, so it
 * keeps moving when Time.timeScale is slowed or zero.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace VELBEVEX
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleTimeUnscaler : MonoBehaviour
    {
        private void OnEnable()
        {
            ParticleSystem particle = null;
            particle = GetComponent<ParticleSystem>();

            this.UpdateAsObservable().TakeUntilDisable(this).Subscribe(_ =>
            {
                // Children are simulated too, and restart is false, so each call continues from
                // the current state.
                particle.Simulate(UnityEngine.Time.unscaledDeltaTime, true, false);
            });

        }
    }
}
