using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using VELBEVEX.Text;

namespace Marine.Menu.LoginBonus
{
	/// <summary>
	/// Page of one limited-time login event: its banner, period and stamp card. In the login
	/// sequence it plays only when a reward of the event was received this time.
	/// </summary>
	public class LoginBonusEventPresenter : LoginBonusPresenterBase
	{
		[SerializeField]
		private Image bannerImage;
		[SerializeField]
		private Text limitText;
		[SerializeField]
		private Transform stampList;
		[SerializeField]
		private LoginBonusItem itemPrefab;
		[SerializeField]
		private LoginBonusTotal totalBonus;
		[SerializeField]
		private Animator anime;

		/// <summary>
		/// Index of the event in LoginBonusModelManager.EventModel that this page shows.
		/// </summary>
		public int EventNumber { get; set; }

		private LoginBonusEventModel model;

		private System.Action onNext;

		private LoginBonusItem currentItem;

		private enum Stage
		{
			Begin,
			Stamp,
			GetBonus,
			StampTotalBonus,
			GetTotalBonus,
			EndWait,
			End,
		}

		public override void OnInit(System.Action onNext)
		{
			this.onNext = onNext;

			var models = SingletonClass<LoginBonusModelManager>.Instance.EventModel;
			model = EventNumber < models.Length ? models[EventNumber] : null;
			// No event, or nothing received from it today, means the page is skipped.
			if (model == null || model.CurrentItem == null)
			{
				this.onNext();
				return;
			}

			SetEnable(true, false);
			UpdateStage(Stage.Begin);
		}

		public override void OnInitMenu()
		{
			model = SingletonClass<LoginBonusModelManager>.Instance.EventModel[EventNumber];
			InitDisp(true);
		}

		/// <summary>
		/// Current counts the days received including today. In the login sequence today's stamp
		/// is left off so that it can land: Current 3 pre-stamps days 1 and 2 and animates day 3.
		/// </summary>
		private void InitDisp(bool isMenu)
		{
			model.Banner.LoadSprite(sp => { bannerImage.sprite = sp; });
			var endTime = TimeManager.GetUnixDateTime(model.EndTime);
			limitText.text = string.Format(TextManager.Get(VELBEVEX.Text.LoginBonus.EventLimit), endTime.ToString("yyyy/MM/dd HH:mm"));

			int stamped = isMenu ? model.Current : model.Current - 1;
			for (int i = 0; i < model.BonusList.Length; i++)
			{
				var item = Instantiate(itemPrefab, stampList, false);
				item.OnInitialize(i + 1, model.BonusList[i], i < stamped, isMenu);
				if (i == model.Current - 1)
				{
					currentItem = item;
				}
			}

			if (model.TotalLoginBonus != null)
			{
				totalBonus.Initialize(model.TotalLoginBonus, true, isMenu);
			}
			else
			{
				totalBonus.gameObject.SetActive(false);
			}
		}

		private void UpdateStage(Stage stage)
		{
			switch (stage)
			{
				case Stage.Begin:
					// Hidden until the card is built a frame later, as on the monthly page.
					anime.transform.localScale = Vector3.zero;
					WaitOneFrame(() =>
					{
						InitDisp(false);
						anime.PlayAsObservable("In").Subscribe(info =>
						{
							UpdateStage(Stage.Stamp);
						});
					});
					break;
				case Stage.Stamp:
					if (currentItem != null)
					{
						WaitOneFrame(() =>
						{
							currentItem.PlayStamp(Movable.transform, () =>
							{
								UpdateStage(Stage.GetBonus);
							});
						});
					}
					else
					{
						UpdateStage(Stage.GetBonus);
					}
					break;
				case Stage.GetBonus:
					if (model.NextItem != null)
					{
						ShowGetPopup(popup =>
						{
							popup.Init(model.CurrentItem, model.NextItem, model.Current);
						}, () =>
						{
							UpdateStage(Stage.StampTotalBonus);
						});
					}
					else
					{
						ShowGetNoNextPopup(popup =>
						{
							popup.Init(model.CurrentItem, null, model.Current);
						}, () =>
						{
							UpdateStage(Stage.StampTotalBonus);
						});
					}
					break;
				case Stage.StampTotalBonus:
					if (model.TotalLoginBonus != null && model.TotalLoginBonus.IsGetBonus)
					{
						WaitOneFrame(() =>
						{
							totalBonus.PlayStamp(() =>
							{
								UpdateStage(Stage.GetTotalBonus);
							});
						});
					}
					else
					{
						UpdateStage(Stage.EndWait);
					}
					break;
				case Stage.GetTotalBonus:
					ShowGetTotalPopup(popup =>
					{
						popup.Init(model.TotalLoginBonus.Item, null, model.TotalLoginBonus.TotalLoginDays);
					}, () =>
					{
						UpdateStage(Stage.EndWait);
					});
					break;
				case Stage.EndWait:
					SetTouchScreen(() =>
					{
						UpdateStage(Stage.End);
					});
					break;
				case Stage.End:
					anime.PlayAsObservable("Out").Subscribe(info =>
					{
						onNext();
					});
					break;
			}
		}
	}
}
