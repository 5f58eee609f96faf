/*
 * Serialized references for a slider with a numeric input field, optional copy and paste buttons,
 * and two grey-out overlays. They are exposed as read-only properties for
 * SliderWithValueLabelPresenter, which null-checks the input field, both buttons and the paste
 * overlay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>スライダーに数値入力UIを合体させたやつ</summary>
    public class SliderWithValueLabelView : MonoBehaviour
    {
        // Publicにするとエディタの操作で壊しちゃうお(*^^*)
        [SerializeField, Header("スライダー")]
        private Slider slider = default;
        public Slider Slider => slider;

        [SerializeField, Header("数値入力フィールド")]
        private InputField inputField = default;
        public InputField InputField => inputField;

        [SerializeField, Header("コピーボタン")]
        private Button copyButton = default;
        public Button CopyButton => copyButton;


        [SerializeField, Header("ペーストボタン")]
        private Button pasteButton = default;
        public Button PasteButton => pasteButton;

        /// <summary>
        /// The presenter does not null-check this overlay, so it must be assigned.
        /// </summary>
        [SerializeField, Header("グレーアウトイメージ(全体)")]
        private Image grayoutImage;
        public Image GrayoutImage => grayoutImage;

        [SerializeField, Header("グレーアウトイメージ(ペーストボタン)")]
        private Image pasteButtonGrayoutImage;
        public Image PasteButtonGrayoutImage => pasteButtonGrayoutImage;
    }
}
