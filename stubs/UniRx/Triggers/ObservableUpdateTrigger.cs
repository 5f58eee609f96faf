// Stand-in for UniRx's ObservableUpdateTrigger: a stream of the object's Update calls.
using System;

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> update;

        void Update()
        {
            if (update != null) update.OnNext(Unit.Default);
        }

        public IObservable<Unit> UpdateAsObservable()
        {
            return update ?? (update = new Subject<Unit>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (update != null) update.OnCompleted();
        }
    }
}
