/*
 * Shows a collected material's icon and a "+count" label, then runs the caller's callback and
 * destroys this object once the Animator's end observable emits.
 */
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class CollectedMaterialInfoController : MonoBehaviour
    {
        [SerializeField]
        private Image materialIconImage;
        [SerializeField]
        private Text collectedCountText;

        private Animator animator;

        void Start()
        {
            this.animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Setup must be called after Start, because animator is only assigned there; for example,
        /// collectedCount 5 displays "+5".
        /// </summary>
        public void Setup(Sprite iconSprite, int collectedCount, Action completeEvent)
        {
            materialIconImage.sprite = iconSprite;
            collectedCountText.text = string.Format("+{0}", collectedCount);

            animator.EndAsObservable(null, 0)
                .Subscribe(state => {
                    // The callback is invoked before the Destroy call.
                    completeEvent();
                    Destroy(gameObject);
                });
        }
    }
}
