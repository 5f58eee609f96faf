// Stand-in for UniRx's ObservableExtensions: the Subscribe overloads taking actions.
// An error with no onError handler is thrown to the caller of OnNext, as UniRx does.
using System;
using System.Runtime.ExceptionServices;

namespace UniRx
{
    public static class ObservableExtensions
    {
        static readonly Action<Exception> Throw = ex => ExceptionDispatchInfo.Capture(ex).Throw();
        static readonly Action Nop = () => { };

        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(new ActionObserver<T>(_ => { }, Throw, Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(new ActionObserver<T>(onNext, Throw, Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Subscribe(new ActionObserver<T>(onNext, onError, Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(new ActionObserver<T>(onNext, Throw, onCompleted));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(new ActionObserver<T>(onNext, onError, onCompleted));
        }

        // Stops after the first OnError/OnCompleted, so a stream that ends calls its handlers once.
        sealed class ActionObserver<T> : IObserver<T>
        {
            readonly Action<T> onNext;
            readonly Action<Exception> onError;
            readonly Action onCompleted;
            bool stopped;

            public ActionObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                this.onNext = onNext;
                this.onError = onError;
                this.onCompleted = onCompleted;
            }

            public void OnNext(T value) { if (!stopped) onNext(value); }
            public void OnError(Exception error) { if (stopped) return; stopped = true; onError(error); }
            public void OnCompleted() { if (stopped) return; stopped = true; onCompleted(); }
        }
    }
}
