/*
 * Scene references for the position editor: three input fields, copy and paste buttons, and two
 * grey-out overlays. They are exposed read-only for PositionUIPresenter, which toggles
 * GrayoutImage for the whole panel and PasteButtonGrayoutImage for paste alone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>座標データ入力フィールド管理クラス</summary>
    public class PositionUIView : MonoBehaviour
    {
        [SerializeField, Header("座標Xの入力フィールド")]
        private InputField fieldX = default;
        public InputField FieldX => fieldX;


        [SerializeField, Header("座標Yの入力フィールド")]
        private InputField fieldY = default;
        public InputField FieldY => fieldY;


        [SerializeField, Header("座標Zの入力フィールド")]
        private InputField fieldZ = default;
        public InputField FieldZ => fieldZ;


        [SerializeField, Header("コピーボタン")]
        private Button copyButton = default;
        public Button CopyButton => copyButton;


        [SerializeField, Header("ペーストボタン")]
        private Button pasteButton = default;
        public Button PasteButton => pasteButton;


        /// <summary>
        /// Enabled by the presenter whenever field editing is switched off.
        /// </summary>
        [SerializeField, Header("グレーアウトイメージ(全体)")]
        private Image grayoutImage;
        public Image GrayoutImage => grayoutImage;


        [SerializeField, Header("グレーアウトイメージ(ペーストボタン)")]
        private Image pasteButtonGrayoutImage;
        public Image PasteButtonGrayoutImage => pasteButtonGrayoutImage;

    }
}
