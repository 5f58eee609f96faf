/*
 * Test screen for background music: each button plays the BGM at the same index, one button
 * toggles Time.timeScale between 0 and 1, and another toggles the BGM volume between 0.5 and 1
 * through SoundManager.
 */
using VELBEVEX.Sound;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.BgmLoopTest
{
    public class BgmLoopTestManager : MonoBehaviour
    {
        [SerializeField]
        Button[] buttonArray;

        [SerializeField]
        BgmDataScriptableObject[] bgmDataArray;

        [SerializeField]
        Button timeScaleButton;

        [SerializeField]
        Button volumeRateButton;

        bool isTimeScale1 = true;
        bool isVolumeRate1 = true;

        void Start()
        {
            for (int i = 0; i < buttonArray.Length; i++)
            {
                // Copying i keeps each click handler bound to its own index; bgmDataArray must be
                // at least as long as buttonArray.
                int index = i;
                buttonArray[index].OnClickAsObservable().ThrottleFirstFrame(60).Subscribe((_)=>
                {
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm(bgmDataArray[index], 1f, 0.5f);
                });
            }

            timeScaleButton.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe((_) =>
            {
                Time.timeScale = isTimeScale1 ? 0f : 1f;
                isTimeScale1 = !isTimeScale1;
            });

            volumeRateButton.OnClickAsObservable().ThrottleFirstFrame(10).Subscribe((_) =>
            {
                SingletonMonoBehaviour<SoundManager>.Instance.FadeBgmVolume(isVolumeRate1 ? 0.5f : 1f, 0.5f);
                isVolumeRate1 = !isVolumeRate1;
            });
        }
    }
}
