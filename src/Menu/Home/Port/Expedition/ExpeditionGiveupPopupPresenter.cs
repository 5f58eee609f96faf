/*
 * Shows a popup for giving up a running expedition of one fleet. Setup fills the fleet and area
 * labels, starts a countdown to the sea's CompleteTime that refreshes at most once a second, opens
 * the popup window and wires the close and OK buttons. The window's close callback destroys this
 * object. On OK, IsEnd first re-checks whether the expedition has already finished; if so, a
 * notice is shown instead of sending anything. Otherwise a patrol-completed request is sent, and
 * the popup closes at once without waiting for the reply.
 */
using System;
using VELBEVEX.Network;
using VELBEVEX.Text;
using Marine.Menu.Home.Port.Expedition.Reward;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Home.Port.Expedition
{
	public class ExpeditionGiveupPopupPresenter : PopupPresenterBase
	{
		[SerializeField]
		private ExpeditionGiveupPopupView view = null;
		
        /// <summary>
        /// Each button reacts only to its first click because of Take(1), so Setup is meant to be
        /// called once per popup instance.
        /// </summary>
        public void Setup(ExpeditionSeaModel seaModel, ExpeditionCountryModel countryModel, Action<ExpeditionResultModel[]> onCompleted)
        {
            view.FleetNameText.text = string.Format("第{0}艦隊", seaModel.FleetId);
			view.ExpeditionAreaNameText.text = string.Format("{0} - {1}", countryModel.GroupName, seaModel.Name);
				
			// 遠征の残り時間を更新
			this.UpdateAsObservable()
			    .ThrottleFirst(TimeSpan.FromSeconds(1))
			    .Subscribe(_ =>
                {
			        TimeSpan completeTimeSpan = SingletonClass<TimeManager>.Instance.GetTimeToTargetTime(seaModel.CompleteTime);
			        view.ExpeditionTimerText.text = completeTimeSpan.ToString();
			    });

			PopupWindow popupWindow = PopupWindowManager.Open(this, () =>
			{
				// The popup manager calls this when the window closes, so every path that calls
				// popupWindow.Close ends by destroying this object.
				Destroy(gameObject);
			});

    		view.CloseButton.OnClickAsObservable().Take(1).Subscribe(_ => popupWindow.Close());

			view.OkButton.OnClickAsObservable().Take(1).Subscribe(_ => 
			{
				// When the expedition has already finished, no request is sent, and the popup
				// closes only after the player dismisses the notice.
				if (IsEnd(seaModel, () => { popupWindow.Close(); }))
				{
					return;
				}
				
                // The callbacks run when the reply arrives; only ErrorLevel.Others errors are
                // handled here, by showing a network error whose dismissal calls Close.
                SingletonClass<ExpeditionModel>.Instance.SendPatrolCompletedRequest(seaModel, 1, (x) =>
                {
                    onCompleted(x);
                }, (ex) => 
                {
                    if (ex.ErrorLevel == ErrorLevel.Others) 
                    {
                        PopupWindowManager.NetworkError(ex.Message, () => { popupWindow.Close(); });
                    }
                });

                // Runs right after the request is sent, not after its reply.
                popupWindow.Close();
			});
        }

        /// <summary>
        /// 遠征が終わっているか
        /// </summary>
        public static bool IsEnd(ExpeditionSeaModel model, Action onEnd = null)
        {
            // CheckExpeditionFinished can set the model to Finished as a side effect, so calling
            // IsEnd can change the model. onEnd runs only when the player dismisses the notice.
            model.CheckExpeditionFinished();
            
            // 既に遠征完了していた時にポップアップを表示する
            if (model.ExpeditionState == ExpeditionState.Finished) 
            {
                string explanation = TextManager.Get(Error.ErrorTitle);
                string text = TextManager.Get(VELBEVEX.Text.Town.ExpeditionAlwaysCompleted);
                
                PopupWindowManager.Open(explanation, text, () =>
                {
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                }, false);
                return true;
            }

            return false;
        }
	}
}
