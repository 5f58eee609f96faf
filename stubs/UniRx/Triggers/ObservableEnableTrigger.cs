// Stand-in for UniRx's ObservableEnableTrigger: streams of the object's OnEnable and OnDisable calls.
using System;

namespace UniRx.Triggers
{
    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        Subject<Unit> onEnable;
        Subject<Unit> onDisable;

        void OnEnable()
        {
            if (onEnable != null) onEnable.OnNext(Unit.Default);
        }

        void OnDisable()
        {
            if (onDisable != null) onDisable.OnNext(Unit.Default);
        }

        public IObservable<Unit> OnEnableAsObservable()
        {
            return onEnable ?? (onEnable = new Subject<Unit>());
        }

        public IObservable<Unit> OnDisableAsObservable()
        {
            return onDisable ?? (onDisable = new Subject<Unit>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onEnable != null) onEnable.OnCompleted();
            if (onDisable != null) onDisable.OnCompleted();
        }
    }
}
