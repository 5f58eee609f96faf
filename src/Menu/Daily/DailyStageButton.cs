/*
 * Scroll list entry for one daily stage: Initialize stores the model and fills the button view,
 * and SetObserver reports the stored stage's Id on click.
 */
using Marine.Menu.Stage.Area;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Daily
{
    public class DailyStageButton : ScrollItemBase
    {
        private DailyStageModel dailyStageModel;

        [SerializeField] private DailyStageButtonView view = null;

        [SerializeField] private Image clearImage = null;

        public DailyStageModel Get
        {
            get
            {
                return dailyStageModel;
            }
        }

        public void Initialize(int dailyId, DailyStageModel dailyStageModel)
        {
            this.dailyStageModel = dailyStageModel;
            
            // Resets the local transform so the item sits at its parent's origin with unit scale
            // and no rotation.
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;

            view.SetData(dailyStageModel.Name);

            clearImage.enabled = dailyStageModel.IsCleared;

            view.SetButtonImage(dailyStageModel.Difficulty);
            
            if (dailyStageModel.IsBoss)
                view.SetBoss();
        }

        public override void ResetFocus()
        {
            view.SetFocus(false);
        }

        public override void SetFocus(bool focus)
        {
            view.SetFocus(focus);
        }

        public override void SetObserver(System.Action<int> onClickEvent)
        {
            // The model is read at click time, so re-initializing with another stage changes the
            // Id that is reported; each call adds another subscription.
            Button.OnClickAsObservable().Subscribe(x =>
                {
                    onClickEvent(dailyStageModel.Id);
                    view.SetFocus(true);
                });
        }
    }
}
