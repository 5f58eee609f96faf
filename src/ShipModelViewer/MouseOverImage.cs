/*
 * Makes an image visible only while the pointer is over it: Start saves the image's authored
 * color, makes the image fully transparent, then swaps between the two colors on pointer enter and
 * exit.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// マウスオーバーした際にアルファ値を変化させるイメージのクラス
    /// </summary>
    public class MouseOverImage : MonoBehaviour
    {
        /// <summary>
        /// イメージ
        /// </summary>
        [SerializeField]
        private Image image = null;

        /// <summary>
        /// 画面起動時に呼ばれるメソッド
        /// </summary>
        private void Start()
        {
            // Captured before the color is overwritten, so the hover color is the one authored in
            // the inspector.
            Color showColor = image.color;
            // Zero alpha hides the image.
            Color hideColor = new Color(0.0f, 0.0f, 0.0f, 0.0f);
            image.color = hideColor;
            // Enter restores the saved color and exit clears it again.
            image.OnPointerEnterAsObservable().Subscribe(_ =>
            {
                image.color = showColor;
            });
            image.OnPointerExitAsObservable().Subscribe(_ =>
            {
                image.color = hideColor;
            });
        }
    }
}
