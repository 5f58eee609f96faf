/*
 * Spins each configured transform around its local z axis every frame, at baseSpeed times that
 * rotator's own speed in degrees per second, scaled by frame time.
 */
using System;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu
{
    public class MenuGear : MonoBehaviour
    {
        [SerializeField] private Rotator[] rotators;
        [SerializeField] private float baseSpeed;

        [Serializable]
        public struct Rotator
        {
            public Transform target;
            public float speed;
        }

        private void Start()
        {
            this.UpdateAsObservable()
                .Subscribe(_ =>
                {
                    foreach (var rotator in rotators)
                    {
                        var euler = rotator.target.localEulerAngles;
                        // For example, baseSpeed 10 and speed 3 turn the target 30 degrees per
                        // second, and a negative speed reverses the direction.
                        euler.z += baseSpeed * rotator.speed * Time.deltaTime;
                        rotator.target.localEulerAngles = euler;
                    }
                });
        }
    }
}
