// Stand-in for UniRx's AsyncOperation extensions: the operation is sent once it is done (checked at
// once, then each frame of the engine's frame loop), then the stream completes. A missing (null)
// operation counts as done and is sent as null.
using System;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class AsyncOperationExtensions
    {
        public static IObservable<AsyncOperation> AsObservable(this AsyncOperation asyncOperation)
        {
            return WhenDone(asyncOperation);
        }

        public static IObservable<T> AsAsyncOperationObservable<T>(this T asyncOperation) where T : AsyncOperation
        {
            return WhenDone(asyncOperation);
        }

        static IObservable<T> WhenDone<T>(T asyncOperation) where T : AsyncOperation
        {
            return Rx.Create<T>(observer =>
            {
                Func<bool> check = () =>
                {
                    if (asyncOperation != null && !asyncOperation.isDone) return true;
                    observer.OnNext(asyncOperation);
                    observer.OnCompleted();
                    return false;
                };
                if (!check()) return Disposable.Empty;
                return FrameLoop.EveryFrame(check);
            });
        }
    }
}
