/*
 * Scrolls a message sideways across the menu and cycles through the home model's information
 * messages. Once the game manager reports it is initialized, a per-frame subscription moves the
 * text, and after it passes its estimated width it jumps back to the right and shows the next
 * message.
 */
using UnityEngine;
using System.Linq;
using Unity.Linq;
using UniRx;
using UniRx.Triggers;
using UniRx.Toolkit;

using Marine.Menu.Home;

namespace Marine.Menu.Ticker
{
	public class MenuTicker : MonoBehaviour
	{
		[SerializeField] private MenuTickerView view;
		[SerializeField] private float textSpeed;

		private float textSize;
		private int current = -1;

		private void Start()
		{
			SingletonMonoBehaviour<GameManager>.Instance.InitializedEvent += () =>
			{
				var canvasScaler = gameObject.Ancestors().OfComponent<UnityEngine.UI.CanvasScaler>().FirstOrDefault();
				var textPos = this.view.Message.transform.localPosition;

				this.UpdateAsObservable()
				.Subscribe(_ =>
				{
					// textSpeed must be negative for the text to move left and ever reach the wrap
					// check.
					textPos.x += textSpeed * Time.deltaTime;

					if (textPos.x < -textSize)
					{
						textPos.x = canvasScaler.referenceResolution.x + transform.position.x;
						view.Message.text = Next();
					}

					view.Message.transform.localPosition = textPos;
				});

				view.Message.text = Next();
				// A rough width: 20 characters at font size 30 gives 600.
				textSize = view.Message.text.Length * view.Message.fontSize;
			};
		}
		
		private string Next()
		{
			var strings = SingletonClass<HomeModel>.Instance == null ? null : SingletonClass<HomeModel>.Instance.InformationMessages;
			// With no model or no messages, the index resets so the next non-empty list starts at
			// its first entry.
			if (strings == null || strings.Length < 1)
			{
				current = -1;
				return string.Empty;
			}
			current++;

			// Wraps after the last message, so three messages give indices 0, 1, 2, 0.
			if (current >= strings.Length)
				current = 0;

			return strings[current];
		}
	}
}
