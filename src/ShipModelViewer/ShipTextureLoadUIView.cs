/*
 * Exposes the texture-load button and the asset name text, both assigned in the inspector, as
 * read-only properties for the presenter.
 */
using Marine.Battle.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer
{
    /// <summary>
    /// 艦のテクスチャロードUI
    /// </summary>
    public class ShipTextureLoadUIView : MonoBehaviour
    {
        /// <summary>
        /// 艦モデルロードボタン
        /// </summary>
        [SerializeField, Header("ボタン")]
        private Button button;

        /// <summary>
        /// 艦モデル名表示テキスト
        /// </summary>
        [SerializeField, Header("アセット名テキスト")]
        private Text nameText;

        /// <summary>
        /// 艦モデルロードボタン
        /// </summary>
        public Button Button
        {
            get
            {
                // The presenter subscribes to its clicks to open the selection window.
                return button;
            }
        }

        /// <summary>
        /// 艦モデル名のテキスト
        /// </summary>
        public Text NameText
        {
            get
            {
                // The presenter writes the chosen asset name here.
                return nameText;
            }
        }
    }
}
