/*
 * Sizes a bar to the remaining fraction of a maximum. The width is maxWidth times restValue over
 * maxValue, e.g. 200 * 30 / 100 = 60. The sprite switches from bg[0] to bg[1] once restValue is at
 * or below half of maxValue.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Competition
{
    public class BasicBar : MonoBehaviour
    {
        [SerializeField]
        private int maxWidth;
        [SerializeField]
        private RectTransform barTarget;
        [SerializeField]
        private Image barImage;
        [SerializeField]
        private Sprite[] bg;

        public void SetBar(int restValue, int maxValue)
        {
            float percent = (float)maxWidth * restValue / maxValue;
            barTarget.sizeDelta = new Vector2(percent, barTarget.sizeDelta.y);

            barImage.sprite = restValue * 2 > maxValue ? bg [0] : bg [1];
        }
    }
}
