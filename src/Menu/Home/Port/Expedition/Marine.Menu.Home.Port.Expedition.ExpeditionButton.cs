/*
 * Drives one expedition-area button. Initialize binds a sea model, shows its name, draws its
 * state, binds the model's counter timer to the timer text, polls once a second, and wires clicks
 * to report the expedition id. Refresh switches badges, texts and the disabled overlay by state,
 * and it reads the selected fleet group from ExpeditionModel to mark an expeditable area
 * unavailable when IsMaxFleetExpedtion is set. Each Initialize call adds new subscriptions.
 */
namespace Marine.Menu.Home.Port.Expedition
{
	using System;

	using UniRx;
	using UniRx.Triggers;

	using UnityEngine;
	using UnityEngine.UI;

	public class ExpeditionButton : MonoBehaviour
	{
		[SerializeField]
		private ExpeditionButtonView view;

		/// <summary>
		/// Copied from the model in Initialize, so ExpeditionButtonPresenter can match buttons
		/// against the selected area id.
		/// </summary>
		private int expeditionId;
		public int ExpeditionId{
			get { return this.expeditionId; }
		}

		private ExpeditionSeaModel expeditionModel;

		/// <summary>
		/// Initialize the specified model, OnAreaSelected and OnButtonRefreshed.
		/// </summary>
		/// <param name="model">Model.</param>
		/// <param name="OnAreaSelected">On area selected.  callback update detail info</param>
		/// <param name="OnButtonRefreshed">On button refreshed.</param>

		public void Initialize(ExpeditionSeaModel model, ExpeditionButtonAct OnAreaSelected, Action OnButtonRefreshed)
		{
			this.expeditionModel = model;
			this.expeditionId = this.expeditionModel.ExpeditionId;

			this.view.SeaNameText.text = this.expeditionModel.Name;

			// Refresh runs before the polling loop is set up, so labels and badges are already
			// correct for the initial state.
			this.Refresh ();

			model.RefreshCounterTimer ();

			// 完了時間テキスト.
			model.CounterTimer.SubscribeToText (view.TimerText);

			// Update the timer every second.
			this.UpdateAsObservable().ThrottleFirst(TimeSpan.FromSeconds(1f)).Subscribe (_ => {

				// ThrottleFirst lets at most one Update through per second, so this block runs
				// about once a second and ends when the GameObject is destroyed. remainTime is
				// computed on every pass even when the state does not use it.
				var remainTime = TimeManager.Instance.GetTimeToTargetTime(this.expeditionModel.CompleteTime);

				switch(this.expeditionModel.ExpeditionState){
					case ExpeditionState.Expeditable:
						// Before dispatch the timer shows the full duration; an ExpeditionSeconds
						// of 3600 holds a one-hour TimeSpan.
						model.CounterTimer.Value = TimeSpan.FromSeconds(this.expeditionModel.ExpeditionSeconds);
						break;
					case ExpeditionState.Expediting:
						model.CounterTimer.Value = remainTime;
						// 残り時間が0以下になったときに、遠征完了に変更する
						if(remainTime <= TimeSpan.Zero){
							// Once the remaining time reaches zero, the model is marked finished
							// locally, the button redraws, and OnButtonRefreshed lets the parent
							// update. From the next pass the Finished branch pins the timer at
							// zero, so this block fires once.
							this.expeditionModel.SetExpeditionFinished();
							this.Refresh();// update
							OnButtonRefreshed();
						}
						break;
					case ExpeditionState.Finished:
						model.CounterTimer.Value = TimeSpan.Zero;
						break;
					default:
						break;
				}
			});

			this.view.Button.OnClickAsObservableWithTime(1f)
				.Subscribe (_ => OnAreaSelected (this.expeditionId));
		}

		/// <summary>
		/// Refresh UI by ExpeditionState.
		/// </summary>
		public void Refresh()
		{	
			// 現在の艦隊がexpedition上限を超える場合
			var model = ExpeditionModel.Instance.GetSelectedGroupModel();

			// Each branch sets every text, badge and the disabled overlay explicitly, so no
			// element from the previous state stays visible. The default case leaves everything as
			// it was.
			switch(this.expeditionModel.ExpeditionState){
				case ExpeditionState.Expeditable:
					this.view.ExpeditableText.enabled = true;
					// When the selected fleet group is at its limit, the label turns red, and the
					// disabled overlay below follows the same flag.
					if(!model.IsMaxFleetExpedtion)
					{
						this.view.ExpeditableText.text = "未派遣";
						this.view.ExpeditableText.color = Color.white;
					}
					else
					{
						this.view.ExpeditableText.text = "派遣不可";
						this.view.ExpeditableText.color = Color.red;
					}

					this.view.CompletedText.enabled = false;	
					this.view.FleetNameText.enabled = false;
					this.view.TimerText.enabled = false;

					this.view.CompletedBadgeImage.enabled = false;
					this.view.ExclamationImage.enabled = false;
					this.view.ExpeditingBadgeImage.enabled = false;
					this.view.DisableImage.gameObject.SetActive(model.IsMaxFleetExpedtion);
					break;
				case ExpeditionState.Expediting:

					this.view.FleetNameText.enabled = true;
					this.view.TimerText.enabled = true;
					this.view.ExpeditingBadgeImage.enabled = true;

					this.view.ExpeditableText.enabled = false;	
					this.view.CompletedText.enabled = false;
					this.view.CompletedBadgeImage.enabled = false;
					this.view.ExclamationImage.enabled = false;

					// The fleet label comes from FleetId, so FleetId 2 gives "第2艦隊".
					this.view.FleetNameText.text = string.Format("第{0}艦隊", this.expeditionModel.FleetId);
					this.view.DisableImage.gameObject.SetActive (false);
					break;
				case ExpeditionState.Finished:	

					this.view.CompletedText.enabled = true;	
					this.view.FleetNameText.enabled = true;
					this.view.CompletedBadgeImage.enabled = true;
					this.view.ExclamationImage.enabled = true;

					this.view.ExpeditableText.enabled = false;	
					this.view.TimerText.enabled = false;
					this.view.ExpeditingBadgeImage.enabled = false;
				
					this.view.FleetNameText.text = string.Format("第{0}艦隊", this.expeditionModel.FleetId);
					this.view.DisableImage.gameObject.SetActive (false);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Toggles only the outline's rendering. The presenter calls this on every button, so only
		/// buttons whose id matches the selected area are framed.
		/// </summary>
		public void SetSelected(bool isSelected){
			this.view.SelectedFrame.enabled = isSelected;
		}
	}
}
