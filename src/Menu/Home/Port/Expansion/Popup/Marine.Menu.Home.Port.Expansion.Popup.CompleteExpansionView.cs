/*
 * Serialized references for the expansion-complete popup. SetTitle writes the fixed completion
 * heading together with the facility name, and the content, close button and scroll view are
 * exposed for the presenter.
 */
namespace Marine.Menu.Home.Port.Expansion.Popup
{
	using UnityEngine;
	using UnityEngine.UI;

	public class CompleteExpansionView : MonoBehaviour
	{
		[SerializeField]
		private Text title;
		[SerializeField]
		private RectTransform content;
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private ScrollRect scrollView;
		[SerializeField]
		private Text facilityNameText;

		public RectTransform Content { get { return this.content; } }
		public Button CloseButton    { get { return this.closeButton; } }
		public ScrollRect ScrollView { get { return this.scrollView; } }

		/// <summary>
		/// Sets the top text.
		/// </summary>
		/// <param name="facilityName">Facility name.</param>
		public void SetTitle(string facilityName){
			this.title.text      = "拡張完了";
			this.facilityNameText.text  = facilityName;
		}
	}

}
