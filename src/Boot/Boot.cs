/*
 * Plays the startup sequence once the platform splash screen has finished: a voice line, two timed
 * logos, a background swap, then a warning card. Each step is started from the previous step's
 * completion callback. All cards share one CanvasGroup for alpha and one Image for the sprite, so
 * only one card shows at a time. A tap ends the current card early and moves on. After the
 * warning, game systems are initialized, a fade transition runs, and the top screen loads once
 * GameManager reports it is initialized.
 */
using System;
using VELBEVEX;
using VELBEVEX.Sound;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Marine.Boot
{
    public class Boot : MonoBehaviour
    {
        private const string VoiceNameFormat = "Voice/pr01_{0:D2}";

        [SerializeField] private CanvasGroup group;
        [SerializeField] private Image target;
        [SerializeField] private Sprite logo1;
        [SerializeField] private Sprite logo2;
        [SerializeField] private Sprite logo3;
        [SerializeField] private Sprite bg;

        [SerializeField] private Image background;

        [SerializeField] private float logo1Time;
        [SerializeField] private float logo2Time;
        [SerializeField] private float logo3Time;

        [SerializeField] private float fadeInTime;
        [SerializeField] private float fadeOutTime;
        
        private void Start()
        {
            // Resolution and UI settings are applied before the splash ends; ForceApply(true) here
            // is reverted with ForceApply(false) after the warning card.
            GameManager.SetResolution();
            UIManager.ForceApply(true);
            AdjustManager.Instance.Initialize();
            
            // Checks each frame until SplashScreen.isFinished, takes only that first frame, then
            // waits one more frame, so the chain below starts exactly once.
            this.UpdateAsObservable()
                .SkipWhile(_ => SplashScreen.isFinished == false)
                .Take(1)
                .DelayFrame(1)
                .Subscribe(_ =>
                {
                    
                    // The resource path comes from VoiceNameFormat; a VoiceId of 3 gives
                    // "Voice/pr01_03".
                    var voice = Resources.Load<SoundData>(string.Format(VoiceNameFormat, Marine.Top.TopManager.VoiceId));
                    SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(voice);
                    
                    PlayLogo(logo1, logo1Time,
                        () =>
                        {
                            PlayLogo(logo2, logo2Time,
                                () =>
                                {
                                    // After the second logo, waits 0.4 seconds, then shows the
                                    // background and fades its tint from white to black over 0.2
                                    // seconds, since each channel is 1 - rate.
                                    this.DelayTime(0.4f).Subscribe(__ =>
                                    {
                                        background.gameObject.SetActive(true);
                                        this.CountupAsObservable(0.2f).Subscribe(rate =>
                                        {
                                            background.color = new Color(1f - rate, 1 - rate, 1 - rate);
                                        }, () =>
                                        {
                                            // At the end the tint returns to white, so the bg
                                            // sprite shows in its own colors.
                                            background.color = Color.white;
                                            background.sprite = bg;
                                            
                                            PlayWarning(logo3, logo3Time, () =>
                                            {
                                                GameManager.Initialize();
                                                UIManager.ForceApply(false);

                                                // InitializedEvent is subscribed only inside the
                                                // fade callback, so TopManager.Load runs for an
                                                // initialization that GameManager reports after that
                                                // point.
                                                TransitionManager.FadeIn(
                                                    () =>
                                                    {
                                                        SingletonMonoBehaviour<GameManager>.Instance
                                                            .InitializedEvent +=
                                                            OnInitialized;
                                                    }, TransitionType.Fade);
                                            });
                                        });
                                    });
                                });
                        });
                });
        }

        /// <summary>
        /// Shows one card for fadeTime seconds, and the formulas treat r as the elapsed fraction of
        /// fadeTime. With fadeTime 3 and fadeInTime 0.5, the fade-in covers r below 0.167, so r =
        /// 0.1 gives alpha 0.6. With fadeOutTime 0.5, the fade-out starts above r = 0.833, and r =
        /// 0.9 gives alpha 0.6. If fadeInTime plus fadeOutTime exceeds fadeTime, the ramps overlap
        /// and the fade-in branch wins because it is checked first.
        /// </summary>
        private void PlayLogo(Sprite targetSprite, float fadeTime, Action endEvent)
        {
            target.sprite = targetSprite;
            target.SetNativeSize();
            
            this.CountupAsObservable(fadeTime)
                .TakeWhile(_ => InputManager.IsBeganSingleTap == false)
                .Subscribe(r =>
                {
                    if (r < fadeInTime / fadeTime)
                    {
                        group.alpha = r * fadeTime / fadeInTime;
                    }
                    else if (1f - fadeOutTime / fadeTime < r)
                    {
                        group.alpha = (1f - r) * fadeTime / fadeOutTime;
                    }
                    else
                    {
                        group.alpha = 1f;
                    }
                }, () =>
                {
                    // Alpha is forced to 0 whether the card ran out or was tapped away, so the
                    // next card starts hidden.
                    group.alpha = 0f;
                    endEvent();
                });
        }

        /// <summary>
        /// Uses the same timing as PlayLogo, except the fade-out is a fixed last 0.2 seconds in
        /// which alpha and the group's vertical scale shrink together. With fadeTime 2 it begins at
        /// r = 0.9, and r = 0.95 gives 0.5 for both.
        /// </summary>
        private void PlayWarning(Sprite targetSprite, float fadeTime, Action endEvent)
        {
            target.sprite = targetSprite;
            target.SetNativeSize();
            
            this.CountupAsObservable(fadeTime)
                .TakeWhile(_ => InputManager.IsBeganSingleTap == false)
                .Subscribe(r =>
                {
                    if (r < fadeInTime / fadeTime)
                    { 
                        group.alpha = r * fadeTime / fadeInTime;
                    }
                    else if (1f - 0.2f / fadeTime < r)
                    {
                        var val = (1f - r) * fadeTime / 0.2f;
                        group.alpha = val;
                        group.transform.localScale = new Vector3(1f, val, 1f);
                    }
                    else
                    {
                        group.alpha = 1f;
                    }
                }, () =>
                {
                    group.alpha = 0f;
                    endEvent();
                });
        }
        
        private void OnInitialized()
        {
            Marine.Top.TopManager.Load();
        }
    }
}
