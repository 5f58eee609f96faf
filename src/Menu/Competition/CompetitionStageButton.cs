/*
 * Scroll list entry for one competition stage: Initialize stores the stage model and fills the
 * view, and SetObserver reports the stage Id on each click.
 */
using System;
using UnityEngine;
using UniRx;

namespace Marine.Menu.Competition
{
    public class CompetitionStageButton : ScrollItemBase
    {
        private CompetitionStageModel competitionStageModel;

        [SerializeField]
        private CompetitionStageButtonView view = default;

        public void Initialize(int dailyId, CompetitionStageModel competitionStageModel)
        {
            this.competitionStageModel = competitionStageModel;
            // Resets the transform so the instance sits at its parent's origin with unit scale and
            // no rotation.
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;

            view.SetData(competitionStageModel.Name);

            view.SetButtonImage(competitionStageModel.Difficulty);


            if (competitionStageModel.IsBoss) view.SetBoss();

        }

        public override void ResetFocus()
        {
            view.SetFocus(false);
        }

        public override void SetFocus(bool focus)
        {
            view.SetFocus(focus);
        }

        public override void SetObserver(Action<int> onClickEvent)
        {
            Button.OnClickAsObservable()
                .Subscribe(x =>
                {
                    // The callback runs before focus is set, so a handler that clears every
                    // button's focus, as the presenter does, still leaves this one focused.
                    onClickEvent(competitionStageModel.Id);
                    view.SetFocus(true);
                });
        }
    }
}
