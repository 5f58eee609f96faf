/*
 * Holds the serialized UI references for one facility expansion panel and exposes them read-only,
 * so a presenter can fill in the name, icon, remaining-time text, in-progress image and gauge, and
 * wire up the expand and shortcut buttons. The VIP icon is the one element with its own method;
 * the caller changes every other element through its getter.
 */
namespace Marine.Menu.Home.Port.Expansion
{
	using System;
	using UnityEngine;

	using UnityEngine.UI;
	using UnityEngine.Events;

	using DG.Tweening;

	/// <summary>
	/// View of the Expansion.
	/// </summary>
	public class ExpansionView : MonoBehaviour
	{
		#region // Type Variables.

        // 施設Vipアイコン画像.
        [SerializeField]
        private Image vipIconImage = null;
        /// <summary>
        /// Turns off only the Image component's rendering, so the icon's GameObject and its place
        /// in the layout stay as they are while it is hidden.
        /// </summary>
        public void SetVipIconEnable(bool isEnabled){
            this.vipIconImage.enabled = isEnabled;
        }
        // 施設名テキスト.
        [SerializeField]
		private Text facilityNameText = null;
		public Text FacilityNameText {
			get { return this.facilityNameText; }
		}
		// Facility Icon Image.
		[SerializeField]
		private Image facilityIconImage = null;
		public Image FacilityIconImage {
			get { return this.facilityIconImage; }
		}
		// 完了までの時間テキスト.
		[SerializeField]
		private Text completeTimerText = null;
		public Text CompleteTimerText {
			get { return this.completeTimerText; }
		}
		// 拡張中の画像.
		[SerializeField]
		private Image onExpansionImage = null;
		public Image OnExpansionImage {
			get { return this.onExpansionImage; }
		}
		// Expanding Guage Image. 
		[SerializeField]
		private Image expandingGuageImage = null;
		public Image ExpandingGuageImage {
			get { return this.expandingGuageImage; }
		}

		// Expansion Button.
		[SerializeField]
		private Button expansionButton = null;
		public Button ExpansionButton {
			get { return this.expansionButton; }
		}

		// Shortcut Button.
		[SerializeField]
		private Button shortcutButton = null;
		public Button ShortcutButton {
			get { return this.shortcutButton; }
		}

		#endregion

	}

}
