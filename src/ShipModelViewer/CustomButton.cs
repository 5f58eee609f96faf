/*
 * Holds a Button and a gray-out Image assigned in the inspector and exposes both as read-only
 * properties, so other code can reach the clickable part and its gray-out overlay through one
 * component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// ボタンの見た目のみ変えるクラス
    /// </summary>
    public class CustomButton : MonoBehaviour
    {
        /// <summary>
        /// ボタンのコンポーネント
        /// </summary>
        [SerializeField, Header("ボタン")]
        private Button button;

        /// <summary>
        /// グレーアウトのイメージ
        /// </summary>
        [SerializeField, Header("グレーアウトイメージ")]
        private Image grayoutImage = null;

        /// <summary>
        /// ボタンのコンポーネント
        /// </summary>
        public Button Button
        {
            get
            {
                // Returns whatever was assigned in the inspector; there is no setter, so callers
                // can use the button but not swap it.
                return button;
            }
        }

        /// <summary>
        /// グレーアウトのイメージ
        /// </summary>
        public Image GrayoutImage
        {
            get
            {
                // Same inspector reference pattern as Button; null when nothing was assigned, as
                // the field initializer shows.
                return grayoutImage;
            }
        }
    }
}
