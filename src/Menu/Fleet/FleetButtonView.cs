/*
 * Holds the serialized UI parts of a fleet entry and applies simple visual changes to them for
 * FleetButton.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet
{
    public class FleetButtonView : MonoBehaviour
    {
		#region SerializeField
		[SerializeField]
		private OutlineUV focusImage;

		[SerializeField]
		private Image selectedFlagIcon;

		[SerializeField]
		private Text fleetName;

        [SerializeField]
        private Text fleetPower;

        [SerializeField]
		private Image onExpeditionImage;

        [SerializeField]
        private Button button;

        [SerializeField]
        Text lockText;
        [SerializeField]
        GameObject lockObject;

        [SerializeField]
        private Image textEffectFrame;
        [SerializeField]
        private Text textEffect;
        #endregion
        #region property

        public Image SelectedFlagIcon
        {
            get { return this.selectedFlagIcon; }
        }

        public Text FleetName
        {
            get { return this.fleetName; }
        }

        public Image OnExpeditionImage
        {
            get { return this.onExpeditionImage; }
        }

        public Button Button
        {
            get { return this.button; }
        }
        #endregion

        /// <summary>
        /// 選択時フォーカスを合わせる
        /// </summary>
        /// <param name="isFocus"></param>
        public void SetFocus(bool isFocus)
        {
            // Focus is shown by enabling or disabling the OutlineUV component rather than by
            // swapping sprites.
            this.focusImage.enabled = isFocus;
        }

        public void SetPower(int no)
        {
            // Power is written as plain decimal text, so 1520 becomes "1520".
            this.fleetPower.text = string.Format("{0}", no);
        }

        public void ShowLock(int no)
        {
            // Nothing in this class hides the lock object again; the lock text is a localized
            // format string filled with no as {0}.
            lockObject.SetActive(true);
            lockText.text = string.Format(TextManager.Get(VELBEVEX.Text.Fleet.ShipLock), no);
        }

        public void SetTextEffect(bool enable, string text = null)
        {
            // Text is written only when enabling; hiding the frame leaves the previous text in
            // place, so a null text is ignored when disabling.
            this.textEffectFrame.gameObject.SetActive(enable);
            if (enable)
            {
                this.textEffect.text = text;
            }
        }
    }
}
