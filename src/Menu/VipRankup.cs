/*
 * Plays the VIP rank up effect. Init reports the new rank to AdjustManager, shows the object with
 * the number and frame sprites for the given rank and icon Id, plays the sound effect, and blocks
 * UI input. When the animator's end stream emits, the object hides, input is unblocked and the
 * optional end callback runs.
 */
namespace Marine.Menu
{
    using VELBEVEX.Sound;
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using UniRx.Triggers;
    using UniRx;

    /// <summary>
    /// VIPランクアップ演出
    /// </summary>
    public class VipRankup : MonoBehaviour
    {
        /// <summary>
        /// anime
        /// </summary>
        [SerializeField]
        private Animator rankupAnim;

        /// <summary>
        /// ランク
        /// </summary>
        [SerializeField]
        private Image vipRankNumber;

        /// <summary>
        /// フレーム
        /// </summary>
        [SerializeField]
        private Image vipRankFrame;

        /// <summary>
        /// VIPランクの数字画像
        /// </summary>
        [SerializeField]
        private NumberImageData numbers;

        /// <summary>
        /// VIP枠の画像
        /// </summary>
        [SerializeField]
        private VipFrameData frames;

        /// <summary>
        /// SE
        /// </summary>
        [SerializeField]
        private SoundData rankupSe;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="vipRank">vipランク</param>
        /// <param name="iconId">アイコン枠ID</param>
        /// <param name="endEvent">完了後イベント</param>
        public void Init(int vipRank, int iconId, Action endEvent = null)
        {
            AdjustManager.Instance.TrackVipRankupEvent(vipRank);
            this.gameObject.SetActive(true);
            this.vipRankNumber.sprite = this.numbers.GetSprite(vipRank);
            this.vipRankFrame.sprite = this.frames.GetSprite(iconId);

            SoundManager.Instance.PlaySe(this.rankupSe);

            // Input stays blocked until the end stream emits. The callback unblocks input before
            // it invokes endEvent, so input is already free when endEvent runs.
            UIManager.ForceBlock(true);
            this.rankupAnim
                .EndAsObservable()
                .Subscribe(_ =>
                {
                    this.gameObject.SetActive(false);
                    UIManager.ForceBlock(false);
                    endEvent?.Invoke();
                });
        }

        /// <summary>
        /// 破棄時
        /// </summary>
        private void OnDestroy()
        {
            // Destroying the object before the animation ends would otherwise leave input blocked,
            // so it is unblocked here as well.
            UIManager.ForceBlock(false);
        }
    }
}
