// Stand-in for UniRx's frame-counted operators (EveryUpdate, NextFrame, TimerFrame, DelayFrame,
// ThrottleFirstFrame, ObserveEveryValueChanged): they count frames of the engine's frame loop.
using System;
using System.Reactive.Disposables;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        // The frame count since subscription (0, 1, 2, ...), once each frame from the next one on.
        public static IObservable<long> EveryUpdate()
        {
            return Rx.Create<long>(observer =>
            {
                long count = 0;
                return FrameLoop.EveryFrame(() => observer.OnNext(count++));
            });
        }

        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<Unit>(observer => FrameLoop.AfterFrames(1, () =>
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }));
        }

        // Sends 0 once dueTimeFrameCount frames have passed, then completes.
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<long>(observer => FrameLoop.AfterFrames(dueTimeFrameCount, () =>
            {
                observer.OnNext(0L);
                observer.OnCompleted();
            }));
        }

        // Each value, and the completion, comes frameCount frames later; an error passes at once.
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
        {
            return Rx.Create<T>(observer =>
            {
                var pending = new CompositeDisposable();
                Action<Action> later = action =>
                {
                    IDisposable handle = null;
                    handle = FrameLoop.AfterFrames(frameCount, () =>
                    {
                        pending.Remove(handle);
                        action();
                    });
                    pending.Add(handle);
                };
                pending.Add(source.Subscribe(new System.Reactive.AnonymousObserver<T>(
                    x => later(() => observer.OnNext(x)),
                    observer.OnError,
                    () => later(observer.OnCompleted))));
                return pending;
            });
        }

        // Lets a value through, then drops values until frameCount frames have passed.
        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update)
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
                        gate.Disposable = FrameLoop.AfterFrames(frameCount, () => closed = false);
                        observer.OnNext(x);
                    },
                    observer.OnError,
                    observer.OnCompleted));
                return new CompositeDisposable(subscription, gate);
            });
        }

        // Sends the selected value now and again each frame it differs from the last one sent; completes
        // when the source is an engine object that has been destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector, FrameCountType frameCountType = FrameCountType.Update)
            where TSource : class
        {
            return Rx.Create<TProperty>(observer =>
            {
                var comparer = System.Collections.Generic.EqualityComparer<TProperty>.Default;
                var engineObject = source as UnityEngine.Object;
                if (engineObject is not null && engineObject == null)
                {
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                var last = propertySelector(source);
                observer.OnNext(last);
                return FrameLoop.EveryFrame(() =>
                {
                    if (engineObject is not null && engineObject == null)
                    {
                        observer.OnCompleted();
                        return false;
                    }
                    var current = propertySelector(source);
                    if (comparer.Equals(last, current)) return true;
                    last = current;
                    observer.OnNext(current);
                    return true;
                });
            });
        }
    }
}
