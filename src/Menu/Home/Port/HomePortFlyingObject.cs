/*
 * Plays a looping animation on one animator at a time, taking them in turn, with a random pause
 * between plays and an optional sound effect. The animator index and the next delay are static, so
 * they carry over when the object is destroyed and a new one is created. OnDestroy stores the time
 * since the last play, and the next instance waits that long before its first play.
 */
using System;
using VELBEVEX.Sound;
using UnityEngine;
using UniRx;
using UniRx.Triggers;

namespace Marine.Menu.Home.Port
{
    public class HomePortFlyingObject : MonoBehaviour
    {
        [SerializeField] private Animator[] animeList;
        [SerializeField] private int timeMin;
        [SerializeField] private int timeMax;
        [SerializeField] private SoundData sound;


        public void Start()
        {
            if (GameManager.IsTutorialEnd == false)
            {
                return;
            }

            //還アニメーション開始時間を調整.
            //Menuが同じの時だけ.
            if (MenuManager.PreviousMenu != null && MenuManager.PreviousMenu.SceneName == "Home")
            {
                // Coming back from the Home scene restarts at the first animator and ties playback
                // to enable events instead of a timer.
                current = 0;
                this.OnEnableAsObservable().Subscribe(_ => { Play(); });
            }
            else
            {

                // Otherwise the first play waits nextTime seconds, carried over from the last
                // destroyed instance. On first use nextTime is 0, so the play happens without
                // delay.
                Observable.Timer(TimeSpan.FromSeconds(nextTime)).Subscribe(_ => { Play(); })
                    .AddTo(this);
            }
        }

        private void Play()
        {
            var anime = animeList[current];
            anime.Play("Loop", 0, 0);

            if (sound != null)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(sound);
            }

            current++;
            // Wraps the index around. For example, three animators play in the order 0, 1, 2, 0.
            if (current >= animeList.Length)
            {
                current = 0;
            }

            // Random.Range with int arguments excludes the maximum. For example, timeMin 5 and
            // timeMax 10 give a delay of 5 to 9 seconds.
            nextTime = UnityEngine.Random.Range(timeMin, timeMax);
            startTime = SingletonClass<TimeManager>.Instance.GetCurrentTime();
            
            Observable.Timer(TimeSpan.FromSeconds(nextTime)).Subscribe(_ => { Play(); })
                .AddTo(this);
        }

        //Destroyした際に、次の再生位置の調整.
        private void OnDestroy()
        {
            // startTime stays 0 until Play has run, so an instance that never played leaves
            // nextTime unchanged.
            if (startTime == 0)
            {
                return;
            }
            nextTime = SingletonClass<TimeManager>.Instance.GetCurrentTime() - startTime;
            // Clamped to at least 1, so the next instance does not play at once.
            if (nextTime < 1)
            {
                nextTime = 1;
            }
        }

        private static long nextTime = 0;
        private static int current = 0;
        private long startTime = 0;
    }
}
