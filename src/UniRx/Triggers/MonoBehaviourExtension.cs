/*
 * Gives a MonoBehaviour one-shot delays counted in frames or seconds, each ending without firing
 * if the behaviour is destroyed first.
 */
using System;
using UnityEngine;

namespace UniRx.Triggers
{
	public static class MonoBehaviourExtension
	{
        public static IObservable<long> DelayFrame(this MonoBehaviour mb , int frame = 1)
        {
            return Observable.TimerFrame(frame)
                .TakeUntilDestroy(mb);
        }

        public static IObservable<long> DelayTime(this MonoBehaviour mb, float time)
        {
            return Observable.Timer(TimeSpan.FromSeconds(time))
                .TakeUntilDestroy(mb);
        }
	}
}
