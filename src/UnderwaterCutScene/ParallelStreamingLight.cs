/*
 * Holds an Animator and a delay time set in the Inspector; Start only checks whether the Animator
 * is set, and that branch is empty.
 */
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
    /// <summary>
    /// 水中に差し込む光が海底から水面に進む演出
    /// </summary>
    public class ParallelStreamingLight : MonoBehaviour
    {
        [SerializeField] Animator animator;
        [SerializeField] float animatorDelayTime;

        void Start()
        {
            if (animator != null)
            {

            }
        }
    }
}
