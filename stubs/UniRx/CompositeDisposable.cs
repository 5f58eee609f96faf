// Stand-in for UniRx's CompositeDisposable: disposables disposed together (Clear disposes and removes them and
// the collection stays usable; after Dispose, one added is disposed at once). System.Reactive's
// CompositeDisposable does the work.
using System;

namespace UniRx
{
    public sealed class CompositeDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable inner;

        public CompositeDisposable(params IDisposable[] disposables)
        {
            inner = new System.Reactive.Disposables.CompositeDisposable(disposables);
        }

        public void Add(IDisposable item) => inner.Add(item);
        public bool Remove(IDisposable item) => inner.Remove(item);
        public void Clear() => inner.Clear();
        public void Dispose() => inner.Dispose();
    }
}
