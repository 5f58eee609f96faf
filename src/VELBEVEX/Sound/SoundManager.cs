using System.Collections.Generic;
using UnityEngine;

namespace VELBEVEX.Sound
{
    /// <summary>
    /// Plays BGM, jingles, voices and sound effects through AudioSources on its own object, at the
    /// volumes of the user settings. Kept across scene loads.
    /// </summary>
    public class SoundManager : SingletonMonoBehaviour<SoundManager>
    {
        private AudioSource bgmSource;
        private AudioSource jingleSource;
        private AudioSource voiceSource;
        private readonly List<AudioSource> seSources = new List<AudioSource>();

        private SoundData bgmData;
        /// <summary>BGM音量の倍率 (フェード中は目標値へ向かって変化する)</summary>
        private float bgmRate = 1f;
        private float bgmTargetRate = 1f;
        private float bgmFadeSpeed = 0f;

        private static float BgmVolume { get { return Marine.GameManager.UserSaveData.BgmVolume; } }
        private static float SeVolume { get { return Marine.GameManager.UserSaveData.SeVolume; } }
        private static float VoiceVolume { get { return Marine.GameManager.UserSaveData.VoiceVolume; } }

        protected override void Awake()
        {
            base.Awake();
            if (Instance != this)
            {
                return;
            }
            DontDestroyOnLoad(gameObject);
            bgmSource = gameObject.AddComponent<AudioSource>();
            bgmSource.loop = true;
            jingleSource = gameObject.AddComponent<AudioSource>();
            voiceSource = gameObject.AddComponent<AudioSource>();
        }

        private void Update()
        {
            if (bgmRate != bgmTargetRate)
            {
                bgmRate = Mathf.MoveTowards(bgmRate, bgmTargetRate, bgmFadeSpeed * Time.unscaledDeltaTime);
                ApplyBgmVolume();
            }

            // Loop points: on reaching EndLength the track jumps back by the loop length, so it
            // continues from IntroLength.
            var loopData = bgmData as BgmDataScriptableObject;
            if (loopData != null && bgmSource.isPlaying && loopData.IntroLength < loopData.EndLength && loopData.EndLength <= bgmSource.time)
            {
                bgmSource.time -= loopData.EndLength - loopData.IntroLength;
            }
        }

        /// <summary>
        /// BGMを再生する. The same track already playing only fades to the new rate.
        /// </summary>
        /// <param name="volumeRate">音量の倍率</param>
        /// <param name="fadeTime">フェードイン時間(秒)</param>
        public void PlayBgm(SoundData data, float volumeRate = 1f, float fadeTime = 0.5f)
        {
            if (data == null)
            {
                return;
            }
            if (bgmData == data && bgmSource.isPlaying)
            {
                FadeBgmVolume(volumeRate, fadeTime);
                return;
            }
            bgmData = data;
            bgmSource.Stop();
            bgmSource.clip = data.Clip;
            bgmRate = 0f;
            FadeBgmVolume(volumeRate, fadeTime);
            ApplyBgmVolume();
            bgmSource.Play();
        }

        /// <summary>
        /// BGMを止める. The next PlayBgm starts its track again.
        /// </summary>
        public void StopBgm()
        {
            bgmSource.Stop();
            bgmData = null;
        }

        /// <summary>
        /// BGM音量の倍率をすぐに変更し、ユーザー設定の音量を反映する
        /// </summary>
        public void ChangeBgmVolume(float volumeRate)
        {
            bgmRate = volumeRate;
            bgmTargetRate = volumeRate;
            ApplyBgmVolume();
        }

        /// <summary>
        /// BGM音量の倍率を time 秒かけて変更する
        /// </summary>
        public void FadeBgmVolume(float volumeRate, float time)
        {
            if (time <= 0f)
            {
                ChangeBgmVolume(volumeRate);
                return;
            }
            bgmTargetRate = volumeRate;
            bgmFadeSpeed = Mathf.Abs(bgmTargetRate - bgmRate) / time;
        }

        /// <summary>
        /// BGMを time 秒かけて消音する. The track keeps playing, so FadeInBgm brings it back.
        /// </summary>
        public void FadeOutBgm(float time)
        {
            FadeBgmVolume(0f, time);
        }

        /// <summary>
        /// BGMを time 秒かけて通常の音量へ戻す
        /// </summary>
        public void FadeInBgm(float time)
        {
            FadeBgmVolume(1f, time);
        }

        /// <summary>
        /// ジングル(勝敗などの短い曲)を再生する
        /// </summary>
        public AudioSource PlayJingle(SoundData data)
        {
            return Play(jingleSource, data, BgmVolume);
        }

        /// <summary>
        /// ボイスを再生する. A voice still playing is replaced.
        /// </summary>
        public AudioSource PlayVoice(SoundData data)
        {
            return Play(voiceSource, data, VoiceVolume);
        }

        /// <summary>
        /// 効果音を再生する. Each call takes a free source, so effects overlap.
        /// </summary>
        public AudioSource PlaySe(SoundData data)
        {
            if (data == null)
            {
                return null;
            }
            var source = seSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                seSources.Add(source);
            }
            return Play(source, data, SeVolume);
        }

        private AudioSource Play(AudioSource source, SoundData data, float userVolume)
        {
            // Unset sound data plays nothing.
            if (data == null)
            {
                return null;
            }
            source.Stop();
            source.clip = data.Clip;
            source.loop = data.IsLoop;
            source.volume = data.Volume * userVolume;
            source.Play();
            return source;
        }

        private void ApplyBgmVolume()
        {
            var volume = (bgmData != null) ? bgmData.Volume : 1f;
            bgmSource.volume = volume * BgmVolume * bgmRate;
        }
    }
}
