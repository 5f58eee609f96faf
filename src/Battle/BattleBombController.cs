/*
 * Animates a dropped bomb with a DOTween sequence and then destroys it.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Marine.Battle
{
    public class BattleBombController : MonoBehaviour
    {
        private Transform tr;

        /// <summary>
        /// Dropped reads tr, so it must be called after Start.
        /// </summary>
        private void Start()
        {
            tr = transform;
        }

        public void Dropped()
        {
            var localPos = tr.localPosition + tr.forward * 0.5f - tr.up * 0.5f;
            var sequence = DOTween.Sequence();
            sequence.Append(tr.DOLocalMove(localPos, 2).SetEase(Ease.OutCirc));
            // Join runs the 1 s rotation alongside the 2 s move, and the object is destroyed 0.1 s
            // after both end.
            sequence.Join(tr.DORotate(new Vector3(90, 0, 0), 1).SetEase(Ease.OutCirc));
            sequence.Play().OnComplete(() => { Destroy(this.gameObject, 0.1f); });
        }
    }
}
