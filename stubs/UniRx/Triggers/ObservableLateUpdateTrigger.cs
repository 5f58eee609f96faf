// Stand-in for UniRx's ObservableLateUpdateTrigger: a stream of the object's LateUpdate calls.
using System;

namespace UniRx.Triggers
{
    public class ObservableLateUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> lateUpdate;

        void LateUpdate()
        {
            if (lateUpdate != null) lateUpdate.OnNext(Unit.Default);
        }

        public IObservable<Unit> LateUpdateAsObservable()
        {
            return lateUpdate ?? (lateUpdate = new Subject<Unit>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (lateUpdate != null) lateUpdate.OnCompleted();
        }
    }
}
