// Stand-in for UniRx's ObservableWWW over the engine stand-in's WWW: the request starts on subscribe, its
// completion is seen at a frame of the engine's frame loop, and unsubscribing early disposes the request.
using System;
using System.Collections.Generic;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class ObservableWWW
    {
        // Sends the finished WWW; a request that ends with an error ends the stream in WWWErrorException.
        public static IObservable<WWW> GetWWW(string url)
        {
            return Fetch(() => new WWW(url), true);
        }

        // Posts postData with the headers and sends the finished WWW whatever its outcome: the caller
        // reads the status, headers and error off it.
        public static IObservable<WWW> CustomPostWWW(string url, byte[] postData, Dictionary<string, string> headers, IProgress<float> progress)
        {
            return Fetch(() => new WWW(url, postData, headers), false);
        }

        static IObservable<WWW> Fetch(Func<WWW> start, bool failOnError)
        {
            return Rx.Create<WWW>(observer =>
            {
                var www = start();
                var finished = false;
                var poll = FrameLoop.EveryFrame(() =>
                {
                    if (!www.isDone) return true;
                    finished = true;
                    if (failOnError && !string.IsNullOrEmpty(www.error))
                    {
                        observer.OnError(new WWWErrorException(www));
                    }
                    else
                    {
                        observer.OnNext(www);
                        observer.OnCompleted();
                    }
                    return false;
                });
                return Disposable.Create(() =>
                {
                    poll.Dispose();
                    if (!finished) www.Dispose();
                });
            });
        }
    }

    public class WWWErrorException : Exception
    {
        public WWWErrorException(WWW www) : base(www.error)
        {
        }
    }
}
