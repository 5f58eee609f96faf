/*
 * Serialized references for one expedition-area button: the clickable button, the sea name, fleet
 * name, status and timer texts, the selection outline, and the completed, exclamation, expediting
 * and disabled images. ExpeditionButton.Refresh toggles them for each expedition state, and
 * SetSelected toggles the outline.
 */
namespace Marine.Menu.Home.Port.Expedition
{
	using UnityEngine;
	using UnityEngine.UI;

	public class ExpeditionButtonView : MonoBehaviour
	{
		// 通常Button.
		[SerializeField]
		private Button button;
		public Button Button{
			get { return this.button; }
		}
		// 海域名テキスト.
		[SerializeField]
		private Text seaNameText = null;
		public Text SeaNameText {
			get { return this.seaNameText; }
		}
		// 艦隊名テキスト.
		[SerializeField]
		private Text fleetNameText = null;
		public Text FleetNameText {
			get { return this.fleetNameText; }
		}
		// 未派遣テキスト
		[SerializeField]
		private Text expeditableText = null;
		public Text ExpeditableText {
			get { return this.expeditableText; }
		}
		// 完了テキスト.
		[SerializeField]
		private Text completedText = null;
		public Text CompletedText {
			get { return this.completedText; }
		}
		// 遠征タイマーテキスト.
		[SerializeField]
		private Text timerText = null;
		public Text TimerText {
			get { return this.timerText; }
		}
		// 選択フレーム画像
		[SerializeField]
		private OutlineUV selectedFrame = null;
		public OutlineUV SelectedFrame {
			get { return this.selectedFrame; }
		}
		[SerializeField]
		private Image completedBadgeImage = null;
		public Image CompletedBadgeImage {
			get { return this.completedBadgeImage; }
		}
		[SerializeField]
		private Image exclamationImage = null;
		public Image ExclamationImage {
			get { return this.exclamationImage; }
		}
		[SerializeField]
		private Image expeditingBadgeImage = null;
		public Image ExpeditingBadgeImage {
			get { return this.expeditingBadgeImage; }
		}
		/// <summary>
		/// Unlike the other images, this one is switched through its GameObject's active state
		/// rather than the Image enabled flag, so any children under it hide along with it.
		/// </summary>
		[SerializeField]
		private Image disableImage = null ;
		public Image DisableImage {
			get { return this.disableImage; }
		}
	}
}
