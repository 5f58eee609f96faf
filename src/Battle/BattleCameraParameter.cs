/*
 * A ScriptableObject asset holding the camera placement and timing for the focus shot used in SD
 * attacks. Seven serialized fields are each exposed through a getter-only property.
 */
using UnityEngine;

namespace Marine.Battle
{
    /// <summary>
    /// バトルで使用する、カメラのパラメーター
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleCameraParameter", fileName = "BattleCameraParameter", order = 9999)]
    public class BattleCameraParameter : ScriptableObject
    {
        /// <summary>
        /// Unlike the attack effect asset, these fields carry no Range attribute, so the inspector
        /// accepts any float, including negative values.
        /// </summary>
        [SerializeField, Header("SD攻撃フォーカスのときのカメラの高さ")]
        private float sdAttackFocusCameraHeight = 3.5f;            // SD攻撃フォーカスのときのカメラの高さ
        [SerializeField, Header("SD攻撃フォーカスのときのカメラの横の位置")]
        private float sdAttackFocusCameraSideWidth = 5.0f;         // SD攻撃フォーカスのときのカメラの横の位置
        [SerializeField, Header("SD攻撃フォーカスのときのカメラの後ろの位置")]
        private float sdAttackFocusCameraDepth = 10f;               // SD攻撃フォーカスのときのカメラの後ろの位置
        /// <summary>
        /// The four focus times are start, stay, back and end delay. With the defaults they add up
        /// to 0.4 + 1.0 + 0.4 + 0.05 = 1.85 seconds.
        /// </summary>
        [SerializeField, Header("SD攻撃フォーカスの最初の時間")]
        private float sdAttackFocusStartDuration = 0.4f;              // SD攻撃フォーカスの最初の時間
        [SerializeField, Header("SD攻撃フォーカスの待機時間")]
        private float sdAttackFocusStayDuration = 1.0f;              // SD攻撃フォーカスの待機時間
        [SerializeField, Header("SD攻撃フォーカスのもどる時間")]
        private float sdAttackFocusBackDuration = 0.4f;              // SD攻撃フォーカスのもどる時間
        [SerializeField, Header("SD攻撃フォーカスの最後で待つ時間")]
        private float sdAttackFocusEndDelay = 0.05f;               // SD攻撃フォーカスの最後で待つ時間

        public float SdAttackFocusCameraHeight
        {
            get { return sdAttackFocusCameraHeight; }
        }
        public float SdAttackFocusCameraSideWidth
        {
            get { return sdAttackFocusCameraSideWidth; }
        }
        public float SdAttackFocusCameraDepth
        {
            get { return sdAttackFocusCameraDepth; }
        }
        public float SdAttackFocusStartDuration
        {
            get { return sdAttackFocusStartDuration; }
        }
        public float SdAttackFocusStayDuration
        {
            get { return sdAttackFocusStayDuration; }
        }
        public float SdAttackFocusBackDuration
        {
            get { return sdAttackFocusBackDuration; }
        }
        public float SdAttackFocusEndDelay
        {
            get { return sdAttackFocusEndDelay; }
        }
    }
}
