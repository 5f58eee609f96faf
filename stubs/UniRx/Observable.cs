// Stand-in for UniRx's Observable (factories and operators that need no frame loop);
// System.Reactive's operators do the work.
using System;
using System.Collections.Generic;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Rx.Create(subscribe);
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Rx.Return(value);
        }

        public static IObservable<Unit> FromEvent(Action<Action> addHandler, Action<Action> removeHandler)
        {
            return Rx.Create<Unit>(observer =>
            {
                Action handler = () => observer.OnNext(Unit.Default);
                addHandler(handler);
                return Disposable.Create(() => removeHandler(handler));
            });
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
        {
            return Rx.Merge(sources);
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector)
        {
            return Rx.Select(source, selector);
        }

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector)
        {
            return Rx.SelectMany(source, selector);
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            return Rx.Take(source, count);
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.TakeWhile(source, predicate);
        }

        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Rx.TakeUntil(source, other);
        }

        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.SkipWhile(source, predicate);
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            return Rx.Skip(source, count);
        }

        // The first value, then completion; a stream that ends with no (matching) value ends in an error.
        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return Rx.FirstAsync(source);
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.FirstAsync(source, predicate);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return Rx.Do(source, onNext);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count)
        {
            return Rx.Buffer(source, count);
        }

        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip)
        {
            return Rx.Buffer(source, count, skip);
        }

        public static IObservable<T> Distinct<T>(this IObservable<T> source)
        {
            return Rx.Distinct(source);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return Rx.DistinctUntilChanged(source);
        }

        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector)
        {
            return Rx.DistinctUntilChanged(source, keySelector);
        }

        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return Rx.AsObservable(source);
        }

        // An error of type TException is handed to errorAction and the stream ends quietly; other errors pass on.
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction)
            where TException : Exception
        {
            return Rx.Catch<T, TException>(source, ex =>
            {
                errorAction(ex);
                return Rx.Empty<T>();
            });
        }
    }
}
