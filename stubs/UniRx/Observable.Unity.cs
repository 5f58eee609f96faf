// Stand-in for UniRx's TakeUntilDisable/TakeUntilDestroy: the stream ends when the object is
// disabled or destroyed.
using System;
using UniRx.Triggers;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target)
        {
            return Rx.TakeUntil(source, target.OnDestroyAsObservable());
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target)
        {
            return Rx.TakeUntil(source, target.OnDisableAsObservable());
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject target)
        {
            return Rx.TakeUntil(source, target.OnDisableAsObservable());
        }
    }
}
