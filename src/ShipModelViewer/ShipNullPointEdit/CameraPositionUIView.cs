/*
 * Holds the four camera view toggles assigned in the inspector and exposes them through getters
 * only. The presenter reads these to subscribe to clicks and to set isOn, so swapping a toggle
 * means reassigning it in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// カメラ位置を動かす場合のUIのビュー
    /// </summary>
    public class CameraPositionUIView : MonoBehaviour
    {
        /// <summary>
        /// 平行投影のカメラから見たトップビューのトグル
        /// </summary>
        [SerializeField]
        [Header("TopViewのToggle")]
        private Toggle topViewToggle = default;

        /// <summary>
        /// クオータービューのトグル
        /// </summary>
        [SerializeField]
        [Header("QuarterViewのToggle")]
        private Toggle quarterViewToggle = default;

        /// <summary>
        /// サイドビューのトグル
        /// </summary>
        [SerializeField]
        [Header("SideViewのToggle")]
        private Toggle sideViewToggle = default;

        /// <summary>
        /// フロントビューのトグル
        /// </summary>
        [SerializeField]
        [Header("FrontViewのToggle")]
        private Toggle frontViewToggle = default;

        /// <summary>
        /// 平行投影のカメラから見たトップビューのトグル
        /// </summary>
        public Toggle TopViewToggle
        {
            get
            {
                // Returns the inspector reference; the presenter maps clicks on it to TopView.
                return topViewToggle;
            }
        }

        /// <summary>
        /// クオータービューのトグル
        /// </summary>
        public Toggle QuarterViewToggle
        {
            get
            {
                // Maps to QuarterView, the view selected when the presenter initializes.
                return quarterViewToggle;
            }
        }

        /// <summary>
        /// サイドビューのトグル
        /// </summary>
        public Toggle SideViewToggle
        {
            get
            {
                // Clicks here make the presenter select SideView.
                return sideViewToggle;
            }
        }

        /// <summary>
        /// フロントビューのトグル
        /// </summary>
        public Toggle FrontViewToggle
        {
            get
            {
                // Clicks here make the presenter select FrontView.
                return frontViewToggle;
            }
        }
    }
}
