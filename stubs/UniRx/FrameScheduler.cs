// Stand-in for UniRx's main-thread scheduler (Scheduler.MainThread): System.Reactive's time-based
// operators (Timer, Interval, Delay, Timeout) are given this scheduler, so their work is seen at a frame
// boundary of the engine's frame loop, on the thread that runs the frames, measured in game time (Time.time).
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;

namespace UniRx
{
    internal sealed class FrameScheduler : IScheduler
    {
        internal static readonly FrameScheduler Instance = new FrameScheduler();

        static readonly DateTimeOffset Origin = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);

        sealed class Item : IDisposable
        {
            public double due;
            public Func<IDisposable> run;
            public bool cancelled;
            public IDisposable inner;

            public void Dispose()
            {
                cancelled = true;
                var d = inner;
                inner = null;
                if (d != null) d.Dispose();
            }
        }

        readonly List<Item> items = new List<Item>();

        public DateTimeOffset Now { get { return Origin + TimeSpan.FromSeconds(FrameLoop.Now); } }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, TimeSpan.Zero, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var item = new Item
            {
                due = FrameLoop.Now + Math.Max(0, dueTime.TotalSeconds),
                run = () => action(this, state),
            };
            lock (items) items.Add(item);
            MainThreadDispatcher.Ensure();
            return item;
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }

        // Runs, in the order they were scheduled, the items that were due before this frame; work they
        // schedule waits for a later frame.
        internal void RunDue()
        {
            var now = FrameLoop.Now;
            List<Item> due;
            lock (items)
            {
                due = items.FindAll(i => i.cancelled || i.due <= now);
                items.RemoveAll(i => i.cancelled || i.due <= now);
            }
            foreach (var item in due)
            {
                if (item.cancelled) continue;
                try
                {
                    var inner = item.run();
                    if (item.cancelled) { if (inner != null) inner.Dispose(); }
                    else item.inner = inner;
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }
        }
    }
}
