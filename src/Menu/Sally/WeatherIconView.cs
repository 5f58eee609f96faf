/*
 * Sets a single Image's sprite to the iconImages entry at the given index; no is not
 * range-checked, so an index outside the array throws.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally
{
    public class WeatherIconView : MonoBehaviour
    {
        /// <summary>
        /// アイコン画像リスト
        /// </summary>
        [SerializeField]
        private Sprite[] iconImages;

        /// <summary>
        /// アイコン
        /// </summary>
        [SerializeField]
        private Image icon;


        public void SetIcon(int no)
        {
            this.icon.sprite = this.iconImages[no];
        }
    }
}
