/*
 * Holds the news popup's scroll area and close button and exposes them read-only to the presenter.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	public class NewsPopupView : MonoBehaviour
	{
		[SerializeField] private ScrollRect scrollView;

		// ×ボタン
		[SerializeField] private Button closeButton;

		public ScrollRect Scroll
		{
			get
			{
				return this.scrollView;
			}
		}

		public Button CloseButton
		{
			get
			{
				return this.closeButton;
			}
		}
	}
}
