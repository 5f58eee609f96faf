// Stand-in for UniRx's ObservableDestroyTrigger: OnDestroy as a stream, and the disposables that
// AddTo ties to the object, disposed when it is destroyed.
using System;
using System.Collections.Generic;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : UnityEngine.MonoBehaviour
    {
        bool awakeCalled;
        bool monitored;
        bool calledDestroy;
        Subject<Unit> onDestroy;
        List<IDisposable> disposeOnDestroy;

        void Awake()
        {
            awakeCalled = true;
        }

        void OnDestroy()
        {
            if (calledDestroy) return;
            calledDestroy = true;
            if (disposeOnDestroy != null)
            {
                foreach (var d in disposeOnDestroy) d.Dispose();
                disposeOnDestroy = null;
            }
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }

        // Sends one value when the object is destroyed (at once if it already was), then completes.
        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || calledDestroy) return Observable.Return(Unit.Default);
            return onDestroy ?? (onDestroy = new Subject<Unit>());
        }

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy)
            {
                disposable.Dispose();
                return;
            }
            if (disposeOnDestroy == null) disposeOnDestroy = new List<IDisposable>();
            disposeOnDestroy.Add(disposable);
            // An object that never became active gets no OnDestroy call from the engine, so its
            // destruction is watched for each frame until it wakes up.
            if (!awakeCalled && !monitored)
            {
                monitored = true;
                var go = gameObject;
                FrameLoop.EveryFrame(() =>
                {
                    if (awakeCalled) return false;
                    if (go != null) return true;
                    OnDestroy();
                    return false;
                });
            }
        }
    }
}
