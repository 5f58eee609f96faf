// Stand-in for UniRx's ReactiveProperty<T>: a value that tells its subscribers when it changes.
// Subscribing gives the current value first; setting an equal value tells nobody; Dispose completes the stream.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        static readonly IEqualityComparer<T> Comparer = EqualityComparer<T>.Default;

        T value;
        System.Reactive.Subjects.Subject<T> changed;

        IDisposable sourceSubscription;
        bool isDisposed;

        public ReactiveProperty() : this(default(T)) { }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        // Follows the source: each value it sends becomes this property's value.
        public ReactiveProperty(IObservable<T> source)
        {
            sourceSubscription = source.Subscribe(new System.Reactive.AnonymousObserver<T>(x => Value = x, ex => Changed.OnError(ex), () => { }));
        }

        System.Reactive.Subjects.Subject<T> Changed
        {
            get { return changed ?? (changed = new System.Reactive.Subjects.Subject<T>()); }
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (Comparer.Equals(this.value, value)) return;
                this.value = value;
                if (!isDisposed && changed != null) changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (isDisposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            var subscription = Changed.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            if (sourceSubscription != null) sourceSubscription.Dispose();
            if (changed != null)
            {
                changed.OnCompleted();
                changed.Dispose();
                changed = null;
            }
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    /// <summary>
    /// This stub has only the parameterless constructor, starting at 0; UniRx's IntReactiveProperty
    /// also has a constructor taking an initial value.
    /// </summary>
    public class IntReactiveProperty : ReactiveProperty<int>
    {
    }

    public static class ReactivePropertyExtensions
    {
        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source)
        {
            return new ReactiveProperty<T>(source);
        }
    }
}
