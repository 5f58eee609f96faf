/*
 * Shows a one-time message that a content item was unlocked. Once the animator reports that its
 * animation has ended, it calls the callback and destroys its own object.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class RevivalContentReleasedEffectController : MonoBehaviour
    {
        [SerializeField] private Text releasedMessage;

        [SerializeField] private Animator animator;

        public void Setup(FacilityModel.ReleaseContent data, Action onAnimationCompleted)
        {
            releasedMessage.text = string.Format("新コンテンツ「{0}」が解放されました！", data.Name);
            animator.EndAsObservable(null, 0).Subscribe(_ =>
            {
                onAnimationCompleted();
                Destroy(gameObject);
            });
        }
    }
}
