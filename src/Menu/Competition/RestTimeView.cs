/*
 * Shows a competition's remaining time as a text countdown, refreshed on each value from the
 * model's RestTime stream, and runs a callback when that stream completes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Competition
{
    public class RestTimeView : MonoBehaviour
    {
        [SerializeField] private Text restTime;

        private IDisposable updateDisposable;

        public void SetTime(CompetitionModel model, Action onComplete)
        {
            // Only an Open stage gets a countdown; for any other state the text is left as it is.
            if (model.State != CompetitionModel.StageState.Open)
                return;
            
            
            model.SetUpdateObserver(this, () => { },1);

            SetTimeCount(model);

            // Disposing the previous subscription keeps repeated calls from stacking countdowns.
            if (updateDisposable != null)
                updateDisposable.Dispose();

            updateDisposable = model.RestTime
                .Subscribe(st =>
                {
                    SetTimeCount(model);
                },
                () =>
                {
                    onComplete();
                    updateDisposable = null;
                })
                .AddTo(this);
        }

        public void SetTimeCount(CompetitionModel model)
        {
            var remainingTime = model.RemainingTime;
            
            var span = TimeSpan.FromSeconds(remainingTime);
            // TotalHours keeps hours past a day, so 90000 seconds shows "025:00:00". At 125
            // seconds the hours are zero and the text is "02:05".
            var h = (int)span.TotalHours;
            var m = span.Minutes;
            var s = span.Seconds;
            
            if (h > 0)
            {
                restTime.text = $"{h:D3}:{m:D2}:{s:D2}";
            }
            else
            {
                restTime.text = $"{m:D2}:{s:D2}";
            }
            restTime.color = remainingTime > 0 ? MenuConfig.TimeColor : MenuConfig.DefaultColor;
        }
    }
}
