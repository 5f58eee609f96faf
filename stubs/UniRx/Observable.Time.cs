// Stand-in for UniRx's time-based operators (Timer, Interval, Delay, Timeout, ThrottleFirst): System.Reactive
// does the work on FrameScheduler, so the callbacks run at frame boundaries of the engine's frame loop.
using System;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Timer(dueTime, FrameScheduler.Instance);
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Rx.Interval(period, FrameScheduler.Instance);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Delay(source, dueTime, FrameScheduler.Instance);
        }

        // Ends in a System.TimeoutException when no value comes within dueTime of the previous one.
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Timeout(source, dueTime, FrameScheduler.Instance);
        }

        // Lets a value through, then drops values until dueTime has passed.
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return Rx.Create<T>(observer =>
            {
                var gate = new SerialDisposable();
                var closed = false;
                var subscription = source.Subscribe(new System.Reactive.AnonymousObserver<T>(
                    x =>
                    {
                        if (closed) return;
                        closed = true;
                        gate.Disposable = FrameScheduler.Instance.Schedule(0, dueTime, (_, __) =>
                        {
                            closed = false;
                            return Disposable.Empty;
                        });
                        observer.OnNext(x);
                    },
                    observer.OnError,
                    observer.OnCompleted));
                return new CompositeDisposable(subscription, gate);
            });
        }
    }
}
