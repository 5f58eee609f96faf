/*
 * Holds a time, set in the Inspector, that must pass after the NEXT button is pressed before the
 * next input is accepted, and exposes it through a read-only property.
 */
using UnityEngine;

namespace Marine.Battle.Result
{
    /// <summary>
    /// 入力制御用
    /// </summary>

    public class BattleResultInputConfig : MonoBehaviour {
        /// <summary>
        /// Serialized, so a value set on a scene or prefab replaces the 0.3 default.
        /// </summary>
        [SerializeField]
        [Header("NEXTボタンを入力してから次の入力を受け付けるまでの時間")]
        private float nextButtonThrottleDuration = 0.3f;

        /// <summary>
        /// Read-only, so callers can read the throttle time but not change it.
        /// </summary>
        public float NextButtonThrottleDuration
        {
            get
            {
                return this.nextButtonThrottleDuration;
            }
        }
    }
}
