/*
 * Holds the Inspector-assigned widgets of the sale result popup and exposes them through read-only
 * properties. Presenters use them to fill in the title, message and reward rows and to hook the
 * close button; the view holds no logic of its own.
 */
using VELBEVEX;
using VELBEVEX.Text;
using VELBEVEX.Text;
using Marine.Menu.Fleet.Sell;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Popup
{
    /// <summary>
    /// 売却結果
    /// </summary>
    public class SellResultPopupView : MonoBehaviour
    {
        /// <summary>
        /// Title text. Like the other fields, it is set in the Inspector and stays null until it is
        /// assigned there.
        /// </summary>
        [SerializeField]
        private Text titleLabel;
        /// <summary>
        /// メッセージ
        /// </summary>
        [SerializeField]
        private Text description;
        /// <summary>
        /// 報酬
        /// </summary>
        [SerializeField]
        private FleetSellItemView[] sellItemView;
        /// <summary>
        /// 閉じるボタン
        /// </summary>
        [SerializeField]
        private Button cancelButton;


        /// <summary>
        /// タイトル
        /// </summary>
        public Text TitleLabel
        {
            get
            {
                return titleLabel;
            }
        }
        /// <summary>
        /// メッセージ
        /// </summary>
        public Text Description
        {
            get
            {
                return description;
            }
        }
        /// <summary>
        /// 報酬
        /// </summary>
        public FleetSellItemView[] SellItemView
        {
            get
            {
                // Returns the serialized array itself, so changes callers make to its elements
                // affect the view's own reward rows.
                return sellItemView;
            }
        }
        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public Button CancelButton
        {
            get
            {
                return cancelButton;
            }
        }
    }
}
