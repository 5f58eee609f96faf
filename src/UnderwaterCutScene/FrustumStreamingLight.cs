/*
 * Holds an Animator and a delay time set in the Inspector; Start has an empty body and reads
 * neither.
 */
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
    /// <summary>
    /// サンゴ礁などによる光の錐が水中に差し込む演出
    /// </summary>
    public class FrustumStreamingLight : MonoBehaviour
    {
        [SerializeField] Animator animator;
        [SerializeField] float animatorDelayTime;

        void Start()
        {

        }
    }
}
