/*
 * Header of an event button. SetState stores the event state, and each SetTime overload hides
 * every assigned display object, then shows the one for that state and fills its description.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Sally
		{
			public class EventSelectButtonHeader : MonoBehaviour
			{
				[SerializeField]
				private GameObject[] display;
				[SerializeField]
				private Text[] description;

				private EventModel.EventState state = EventModel.EventState.Open;

				public bool Enable
				{
					get { return gameObject.activeSelf; }
					set { gameObject.SetActive(value); }
				}

				public void SetState(EventModel.EventState state)
				{
					this.state = state;
				}

				public void SetTime(string str)
				{
					for (int i = 0; i < display.Length; ++i)
					{
						if (display[i] != null)
							display[i].SetActive(false);
					}
					// An enum's GetHashCode gives its underlying value, so Open (2) uses
					// display[2]; both arrays need entries up to index 3 for Close.
					display[state.GetHashCode()].SetActive(true);
					description[state.GetHashCode()].text = str;
				}
				public void SetTime(string start, string end)
				{
					for (int i = 0; i < display.Length; ++i)
					{
						if (display[i] != null)
							display[i].SetActive(false);
					}
					display[state.GetHashCode()].SetActive(true);
					// Start and end are shown on two lines.
					description[state.GetHashCode()].text = string.Format("{0}\n{1}", start, end);
				}
			}
		}
	}
}
