/*
 * Draws a material icon and a fill gauge whose completed marker appears only when the gauge is
 * full.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class ProductionGauge : MonoBehaviour
    {
        [SerializeField] private Image materialIcon = null;
        [SerializeField] private Image guageFGImage = null;
        [SerializeField] private Image completedImage = null;
        [SerializeField] private Animator animator = null;
        
        public void SetIcon(Sprite sprite)
        {
            materialIcon.sprite = sprite;
        }
        
        /// <summary>
        /// The fill is value divided by maxValue, so 5 of 10 gives 0.5. A maxValue of zero or less
        /// gives 0 and avoids dividing by zero. The completed image shows only at exactly 1,
        /// meaning value equals maxValue.
        /// </summary>
        public void SetGaugeValue(float value, float maxValue)
        {
            var p = 0.0f;
            if (maxValue > 0)
            {
                p = (value / maxValue);
            }
            
            guageFGImage.fillAmount = p;
            completedImage.enabled = (p == 1);
        }
    }
}
