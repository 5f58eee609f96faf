/*
 * Shows the selected mission's details and the empty-list placeholder. SetDetail fills the texts
 * and reward and keeps the progress line live by subscribing to the mission's RemainTimer,
 * replacing any earlier subscription. SetDefault blanks the panel, hides the reward and both
 * buttons, and drops that subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using VELBEVEX.Text;

namespace Marine.Menu.Achievement
{
	public class MissionView : MonoBehaviour
	{
		[SerializeField] private ScrollRect scroll;
		[SerializeField] private GameObject noneText;
		[SerializeField] private Text missionName;
		[SerializeField] private Text description;
		[SerializeField] private Text progress;
		[SerializeField] private PresentIcon rewardIcon;
		[SerializeField] private Text rewardName;
		[SerializeField] private Button moveButton;
		[SerializeField] private Button receiveButton;

		/// <summary>
		/// Subscription to the shown mission's RemainTimer; it is disposed before any new detail or
		/// reset, so an old mission's timer cannot overwrite the progress text.
		/// </summary>
		private IDisposable timeDispose;

		public ScrollRect Scroll { get { return scroll; } }
		public Button MoveButton { get { return moveButton; } }
		public Button ReceiveButton { get { return receiveButton; } }

		public void SetDetail(MissionModel model)
		{
			if (timeDispose != null)
			{
				timeDispose.Dispose();
				timeDispose = null;
			}

			missionName.text = model.Name;
			description.text = model.Description;
			// Rebuilds the progress line on each timer change. An EndTime of 0 leaves the time
			// part empty; otherwise the remaining time is formatted from days down to minutes with
			// the remain label.
			timeDispose = model.RemainTimer.Subscribe(_ =>
			{
				var timerText = model.EndTime == 0 ? string.Empty : SingletonClass<TimeManager>.Instance.GetTimeToTargetTimeString(
					model.EndTime,
					TimeStringType.Days,
					TimeStringType.Minutes,
					TextManager.Get(VELBEVEX.Text.Achievement.RemainTimeLabel));
				progress.text = string.Format(TextManager.Get(VELBEVEX.Text.Achievement.ProgressLabel), model.CurrentProgress, model.MaxProgress, timerText);
			});

			rewardIcon.gameObject.SetActive(true);
			rewardIcon.Init(model.Reward);
			rewardName.text = string.Format("{0}×{1}", model.Reward.Name, model.Reward.Quantity);

			// Move is shown only while progress is below the maximum and the link type is nonzero,
			// and receive only once progress reaches the maximum. Example: 3 of 5 with link type 2
			// shows move only; 5 of 5 shows receive only.
			if (model.CurrentProgress < model.MaxProgress)
			{
				MoveButton.gameObject.SetActive(model.LinkType != 0);
			}
			else
			{
				MoveButton.gameObject.SetActive(false);
			}
			ReceiveButton.gameObject.SetActive(model.CurrentProgress >= model.MaxProgress);
		}

		public void SetDefault()
		{
			if (timeDispose != null)
			{
				timeDispose.Dispose();
				timeDispose = null;
			}
			missionName.text = string.Empty;
			description.text = string.Empty;
			progress.text = "進行度：0/0";
			rewardIcon.gameObject.SetActive(false);
			rewardName.text = string.Empty;
			moveButton.gameObject.SetActive(false);
			receiveButton.gameObject.SetActive(false);
		}

		public void SetNoneText(bool isShow)
		{
			noneText.SetActive(isShow);
		}
	}
}
