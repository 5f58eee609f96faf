/*
 * Writes a percentage with one decimal place into a Text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class PercentageNumber : MonoBehaviour
    {

        [SerializeField] private Text number;

        /// <summary>
        /// 0.0 ~ 100%で指定
        /// </summary>
        public void SetPercentage(float no)
        {
            string str = string.Format("{0:f1}", no);
            string sign = string.Empty;
            // Only positive values get a full-width plus sign, so 12.34 shows ＋12.3% and zero
            // shows 0.0%.
            sign = no > 0.0f ? sign = "＋" : sign = string.Empty;
            number.text = string.Format("{0}{1}%", sign, str);
        }

    }
}
