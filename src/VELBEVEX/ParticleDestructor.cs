/*
 * Polls the attached particle system every frame until it stops playing, then destroys the
 * configured target, or this GameObject when no target is set.
 */
using UnityEngine;
using UniRx.Triggers;
using UniRx;

namespace VELBEVEX
{
    [RequireComponent(typeof(ParticleSystem))]
    public class ParticleDestructor :MonoBehaviour
    {
        [SerializeField]
        private GameObject destructorTarget;

        void Start()
        {
            ParticleSystem particle = GetComponent<ParticleSystem>();

            // Take(1) ends the subscription after the first non-playing frame, so Destroy runs
            // once; a system that is already stopped is destroyed on the first update.
            this.UpdateAsObservable().Where(_ => particle.isPlaying == false).Take(1).Subscribe(_ =>
            {
                if (destructorTarget == null)
                {
                    destructorTarget = this.gameObject;
                }
                Destroy(destructorTarget);
            });

        }
    }
}
