/*
 * Displays one event card: banner, header times, an optional caption, and a single alpha shared by
 * the panel and caption groups.
 */
namespace Marine.Menu.Sally
{
	using UnityEngine;
	using UnityEngine.UI;
	using UniRx;

	public class EventSelectButtonView : MonoBehaviour
	{
		public RawImage Banner { get { return bannerImage; } }
		public EventSelectButtonHeader Header { get { return header; } }

		[SerializeField] RawImage bannerImage;
		[SerializeField] Text optionText;
		[SerializeField] RectTransform textRect;
		[SerializeField] Image optionFrame;
		[SerializeField] EventSelectButtonHeader header;
		[SerializeField] CanvasGroup panelCanvasGroup;
		[SerializeField] CanvasGroup optionCanvasGroup;
		[SerializeField] RectTransform optionRect;
		[SerializeField] RectTransform optionBlackRect;

		/// <summary>
		/// A null or empty string hides the caption frame and its black backing. Otherwise the text
		/// rect is widened to the text's preferred width. One Update frame later the backing copies
		/// the caption rect's position and size, so it reads the values after that frame.
		/// </summary>
		public void SetOption(string str)
		{
			if (string.IsNullOrEmpty(str))
			{
				optionFrame.gameObject.SetActive(false);
				optionBlackRect.gameObject.SetActive(false);
				return;
			}

			optionText.text = str;
			optionText.rectTransform.sizeDelta = new Vector2(optionText.preferredWidth, optionText.rectTransform.sizeDelta.y);

			Observable.TimerFrame(1, FrameCountType.Update).Subscribe(_ =>
			{
				optionBlackRect.anchoredPosition = optionRect.anchoredPosition;
				optionBlackRect.sizeDelta = optionRect.sizeDelta;
			});
		}

		/// <summary>
		/// SetTime passes a single remaining-time string to the header, and SetDurtion passes a
		/// start and end pair to the header's two-argument overload.
		/// </summary>
		public void SetTime(string rest)
		{
			header.SetTime(rest);
		}

		public void SetDurtion(string start, string end)
		{
			header.SetTime(start, end);
		}

		public void SetAlpha(float a)
		{
			panelCanvasGroup.alpha = a;
			optionCanvasGroup.alpha = a;
		}
	}
}
