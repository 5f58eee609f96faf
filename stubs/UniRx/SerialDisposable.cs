// Stand-in for UniRx's SerialDisposable: setting Disposable disposes the one set before; after
// Dispose, a newly set one is disposed at once.
using System;

namespace UniRx
{
    public class SerialDisposable : IDisposable
    {
        private readonly System.Reactive.Disposables.SerialDisposable inner = new System.Reactive.Disposables.SerialDisposable();

        public IDisposable Disposable
        {
            get { return inner.Disposable; }
            set { inner.Disposable = value; }
        }

        public void Dispose()
        {
            inner.Dispose();
        }
    }
}
