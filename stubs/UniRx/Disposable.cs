// Stand-in for UniRx's Disposable: Create (runs the action once, on the first Dispose) and Empty.
using System;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = System.Reactive.Disposables.Disposable.Empty;

        public static IDisposable Create(Action disposeAction)
        {
            return System.Reactive.Disposables.Disposable.Create(disposeAction);
        }
    }
}
