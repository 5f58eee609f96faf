/*
 * Fills one friend row from a FriendModel: tap and long-press handlers, the avatar, name and
 * level, a relative last-login text, the optional new marker and a flagship icon instantiated
 * under iconLayer. Select toggles the selection frame, which may be absent from the prefab.
 */
using UnityEngine;
using VELBEVEX;
using VELBEVEX.Text;
using UnityEngine.UI;
using System;
using UniRx;

namespace Marine.Menu.Friend
{
	public class FriendButton : MonoBehaviour
	{
		[SerializeField]
		private Button button;

		[SerializeField]
		private Image icon;

		[SerializeField]
		private Text userName;

		[SerializeField]
		private Text userLevel;

		[SerializeField]
		private Text lastLoginDay;

		[SerializeField]
		private Transform iconLayer;

		[SerializeField]
		private GameObject selectedFrame;

		[SerializeField]
		private GameObject newObject;

		[SerializeField]
		private ShipIconMini iconPrefab;

		public void Init(FriendModel model, Action onClick, Action onLongClick)
		{
			this.button.OnClickAsObservableWithTime(0.5f).Subscribe(delegate(Unit _)
			{
				onClick();
			});
			this.button.OnLongPressAsObservable(0.5f).Subscribe(delegate(float _)
			{
				onLongClick();
			});
			model.LoadIcon(base.gameObject, delegate(Sprite sp)
			{
				IconUtility.FadeInIcon(this.icon);
				this.icon.sprite = sp;
			});
			this.userName.text = model.Name;
			this.userLevel.text = model.Level.ToString();
			DateTime currentDateTime = SingletonClass<TimeManager>.Instance.GetCurrentDateTime();
			DateTime unixDateTime = TimeManager.GetUnixDateTime(model.LoginTime);
			// Elapsed time since login is shown in the largest nonzero unit. For example, 2 days 5
			// hours gives the days text with 2, and 0 days 3 hours gives the hours text with 3.
			// Anything under an hour gives minutes, including 0.
			TimeSpan timeSpan = currentDateTime - unixDateTime;
			if (timeSpan.Days > 0)
			{
				this.lastLoginDay.text = string.Format(TextManager.Get(VELBEVEX.Text.Friend.LoginDays), timeSpan.Days);
			}
			else if (timeSpan.Hours > 0)
			{
				this.lastLoginDay.text = string.Format(TextManager.Get(VELBEVEX.Text.Friend.LoginHours), timeSpan.Hours);
			}
			else
			{
				this.lastLoginDay.text = string.Format(TextManager.Get(VELBEVEX.Text.Friend.LoginMinutes), timeSpan.Minutes);
			}
			if (this.newObject != null)
			{
				this.newObject.SetActive(model.IsNew);
			}
			// Each Init call instantiates another ShipIconMini under iconLayer and subscribes the
			// click handlers again.
			ShipIconMini shipIconMini = UnityEngine.Object.Instantiate<ShipIconMini>(this.iconPrefab, this.iconLayer, false);
			shipIconMini.Init(model.Flagship);
		}

		public void Select(bool bSelect)
		{
			if (this.selectedFrame != null)
			{
				this.selectedFrame.SetActive(bSelect);
			}
		}
	}
}
