/*
 * Shows the monthly stamp card, either as an animated sequence after login or statically in the
 * menu. UpdateStage moves through the stages, and each one advances only from an animation, popup
 * or touch callback, so steps never overlap. The last stage hands control back through the onNext
 * given to OnInit. InitDisp and CreateStampList build the card from the shared model and keep
 * today's slot in currentItem for the Stamp stage.
 */
using UnityEngine;
using UniRx;
using static VELBEVEX.Network.CommonHome;
using UniRx.Triggers;
using VELBEVEX.Text;

namespace Marine.Menu.LoginBonus
{
	public class LoginBonusMonthlyPresenter : LoginBonusPresenterBase
	{
		[SerializeField]
		private LoginBonusMonthlyView view;
		[SerializeField]
		private LoginBonusItem itemPrefab;
		[SerializeField]
		private Animator anime;

		private LoginBonusNormalModel model;

		/// <summary>
		/// Completion callback from OnInit, called once the Out animation finishes.
		/// </summary>
		private System.Action onNext;

		/// <summary>
		/// Set only when today's reward was received, and used by the Stamp stage only in that
		/// case.
		/// </summary>
		private LoginBonusItem currentItem;

		/// <summary>
		/// Stages run in declaration order, but skipped rewards jump ahead, e.g. no reward today
		/// goes straight from Stamp to StampTotalBonus.
		/// </summary>
		private enum Stage
		{
			Begin,
			Stamp,
			GetBonus,
			StampTotalBonus,
			GetTogalBonus,
			NextBonus,
			NextTotalBonus,
			EndWait,
			End,
		}

		public override void OnInit(System.Action onNext)
		{
			SetEnable(true, false);
			model = SingletonClass<LoginBonusModelManager>.Instance.NormalModel;
			this.onNext = onNext;
			UpdateStage(Stage.Begin);
		}

		public override void OnInitMenu()
		{
			model = SingletonClass<LoginBonusModelManager>.Instance.NormalModel;
			InitDisp(true);
			view.NextTotalBonus.gameObject.SetActive(false);
		}

		public void InitDisp(bool isMenu)
		{
			var month = model.Month;
			var items = model.BonusList;
			// In the menu after a month change, the card already shows the next month's rewards.
			if (isMenu && model.IsChange)
			{
				month = model.NextMonth;
				items = model.NextItems;
			}
			view.SetMonth(month);
			view.SetSerif(TextManager.Get(VELBEVEX.Text.LoginBonus.SerifMonthly));
			view.ActiveSerif(!isMenu);
			CreateStampList(view.StampList, items, true, isMenu);
			if (model.TotalLoginBonus != null)
			{
				view.TotalBonus.Initialize(model.TotalLoginBonus, true, isMenu);
			}
			else
			{
				view.TotalBonus.gameObject.SetActive(false);
			}
			// The next month's card and total bonus are built only in the login sequence, ready
			// for the NextBonus and NextTotalBonus stages.
			if (isMenu)
			{
				view.NextStampList.gameObject.SetActive(false);
				view.NextTotalBonus.gameObject.SetActive(false);
			}
			else
			{
				CreateStampList(view.NextStampList, model.NextItems, false, isMenu);
				if (model.TotalLoginBonus != null && model.TotalLoginBonus.IsChange)
				{
					view.NextTotalBonus.Initialize(model.TotalLoginBonus, false, isMenu);
				}
			}
		}

		public void CreateStampList(Transform list, ItemModel[] items, bool isCurrent, bool isMenu)
		{
			// bonusId counts the slots drawn already stamped. In the login sequence today's slot
			// is left for the animation: with BonusId 5, slots 1 to 4 are stamped and slot 5
			// (index 4) becomes currentItem. In the menu all 5 are stamped, and after a month
			// change none are, since the card then shows the new month.
			int bonusId = isMenu ? model.BonusId : model.BonusId - 1;
			bonusId = (isMenu && model.IsChange) ? 0 : bonusId;
			for (int i = 0; i < items.Length; i++)
			{
				var itemObj = Instantiate(itemPrefab, list, false);
				if (isCurrent)
				{
					var j = i;
					itemObj.OnInitialize(j + 1, items[j], j < bonusId, isMenu);
					if (model.IsGet && i == model.BonusId - 1)
					{
						currentItem = itemObj;
					}
				}
				else
				{
					// The next month's slots are never stamped.
					itemObj.OnInitialize(i + 1, items[i], false, isMenu);
				}
			}
		}

		private void UpdateStage(Stage stage)
		{
			switch (stage)
			{
				case Stage.Begin:
					// Zero scale keeps the content hidden until the display is built a frame later
					// and the In animation runs.
					anime.transform.localScale = Vector3.zero;
					WaitOneFrame(() =>
					{
						InitDisp(false);
						anime.PlayAsObservable("In").Subscribe((info) =>
						{
							UpdateStage(Stage.Stamp);
						});
					});
					break;
				case Stage.Stamp:
					if (model.IsGet)
					{
						WaitOneFrame(() =>
						{
							// The stamp animation is played relative to the movable content's
							// transform.
							currentItem.PlayStamp(Movable.transform, () =>
							{
								UpdateStage(Stage.GetBonus);
							});
						});
					}
					else
					{
						// Jumps to StampTotalBonus, which checks whether a cumulative reward was
						// earned.
						UpdateStage(Stage.StampTotalBonus);
					}
					break;
				case Stage.GetBonus:
					// The popup shown depends on whether a next reward exists, and both continue
					// to the total bonus stage.
					if (model.NextItem != null)
					{
						ShowGetPopup((popup) =>
						{
							popup.Init(model.CurrentItem, model.NextItem, model.BonusId);
						}, () =>
						{
							UpdateStage(Stage.StampTotalBonus);
						});
					}
					else
					{
						ShowGetNoNextPopup((popup) =>
						{
							popup.Init(model.CurrentItem, null, model.BonusId);
						}, () =>
						{
							UpdateStage(Stage.StampTotalBonus);
						});
					}
					break;
				case Stage.StampTotalBonus:
					// The total bonus is stamped only when one exists and was earned this time;
					// otherwise the sequence goes straight to the month change.
					if (model.TotalLoginBonus != null && model.TotalLoginBonus.IsGetBonus)
					{
						view.SetSerif(TextManager.Get(VELBEVEX.Text.LoginBonus.SerifNext));
						WaitOneFrame(() =>
						{
							view.TotalBonus.PlayStamp(() =>
							{
								UpdateStage(Stage.GetTogalBonus);
							});
						});
					}
					else
					{
						UpdateStage(Stage.NextBonus);
					}
					break;
				case Stage.GetTogalBonus:
					ShowGetTotalPopup((popup) =>
					{
						// The total popup shows the total login days in the slot where the daily
						// popup shows the bonus id.
						popup.Init(model.TotalLoginBonus.Item, null, model.TotalLoginBonus.TotalLoginDays);
					}, () =>
					{
						UpdateStage(Stage.NextBonus);
					});
					break;
				case Stage.NextBonus:
					if (model.IsChange)
					{
						view.SetSerif(TextManager.Get(VELBEVEX.Text.LoginBonus.SerifNextMonth));
						WaitOneFrame(() =>
						{
							anime.PlayAsObservable("Monthly").Subscribe((info) =>
							{
								// The month label updates only after the Monthly animation
								// finishes.
								view.SetMonth(model.NextMonth);
								UpdateStage(Stage.NextTotalBonus);
							});
						});
					}
					else
					{
						UpdateStage(Stage.NextTotalBonus);
					}
					break;
				case Stage.NextTotalBonus:
					if (model.TotalLoginBonus != null && model.TotalLoginBonus.IsChange)
					{
						view.SetSerif(TextManager.Get(VELBEVEX.Text.LoginBonus.SerifNextMonth));
						WaitOneFrame(() =>
						{
							anime.PlayAsObservable("Total").Subscribe((info) =>
							{
								UpdateStage(Stage.EndWait);
							});
						});
					}
					else
					{
						UpdateStage(Stage.EndWait);
					}
					break;
				case Stage.EndWait:
					// Waits for one touch before the Out animation.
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
