// Stand-in for UniRx's Subject<T>: a stream the caller pushes values into (System.Reactive's Subject does the work).
using System;

namespace UniRx
{
    public sealed class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        readonly System.Reactive.Subjects.Subject<T> inner = new System.Reactive.Subjects.Subject<T>();

        public void OnNext(T value) { inner.OnNext(value); }
        public void OnError(Exception error) { inner.OnError(error); }
        public void OnCompleted() { inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer) { return inner.Subscribe(observer); }
        public void Dispose() { inner.Dispose(); }
    }
}
