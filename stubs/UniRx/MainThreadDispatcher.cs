// Stand-in for UniRx's MainThreadDispatcher: a hidden component on a DontDestroyOnLoad object whose
// Update, run by the engine's frame loop (EngineLoop), drives every frame-counted and timed UniRx operator.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;

        // Makes sure a dispatcher is in the scene (again, after the engine destroyed it).
        internal static void Ensure()
        {
            if (instance != null) return;
            var go = new GameObject("MainThreadDispatcher");
            instance = go.AddComponent<MainThreadDispatcher>();
            DontDestroyOnLoad(go);
        }

        void Update()
        {
            FrameLoop.RunFrame();
        }
    }

    // The per-frame work of the UniRx stand-in. Each registered tick runs once a frame, on the thread
    // that runs the frames, starting with the frame after it was registered.
    internal static class FrameLoop
    {
        sealed class Entry : IDisposable
        {
            public Func<bool> tick; // returns false when it is done
            public bool removed;
            public void Dispose() { removed = true; }
        }

        static readonly List<Entry> entries = new List<Entry>();
        static readonly List<Entry> added = new List<Entry>();

        // Seconds of game time (Time.time) as seen at the start of the current frame.
        internal static double Now { get { return Time.time; } }

        internal static IDisposable EveryFrame(Func<bool> tick)
        {
            var entry = new Entry { tick = tick };
            lock (added) added.Add(entry);
            MainThreadDispatcher.Ensure();
            return entry;
        }

        internal static IDisposable EveryFrame(Action tick)
        {
            return EveryFrame(() => { tick(); return true; });
        }

        // Runs action once, frameCount frames from now (at least one frame).
        internal static IDisposable AfterFrames(int frameCount, Action action)
        {
            var left = frameCount;
            return EveryFrame(() =>
            {
                if (--left > 0) return true;
                action();
                return false;
            });
        }

        internal static void RunFrame()
        {
            lock (added)
            {
                entries.AddRange(added);
                added.Clear();
            }
            FrameScheduler.Instance.RunDue();
            foreach (var entry in entries)
            {
                if (entry.removed) continue;
                try
                {
                    if (!entry.tick()) entry.removed = true;
                }
                catch (Exception ex)
                {
                    // As in UniRx, a failing per-frame routine is logged and stops; the others go on.
                    entry.removed = true;
                    Debug.LogException(ex);
                }
            }
            entries.RemoveAll(e => e.removed);
        }
    }
}
