/*
 * Drives the options popup. Show instantiates it, binds the view through OnInitialize and opens it
 * with PopupWindowManager. The close callback saves user data, applies quality settings, releases
 * ship models when the graphic spec changed, and destroys the instance. View controls write
 * straight into GameManager.UserSaveData, and ChangeDisp pushes the saved values back into the
 * view, both at start and after a reset. The close button only raises CloseEvent, which Show
 * points at the window's Close.
 */
using System;
using VELBEVEX;
using VELBEVEX.Sound;
using VELBEVEX.Text;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.Menu.SubMenu.Popup
{
    public class OptionPresenter : PopupPresenterBase
    {
        [SerializeField]
        private OptionView view;

        [SerializeField]
        private SoundData seSampleSound;
        [SerializeField]
        private SoundData voiceSampleSound;
        [SerializeField]
        private SoundData graphicChangeSe;

        /// <summary>
        /// voiceSample is the last voice sample started; voiceDisposable is non-null only while a
        /// delayed sample is waiting to play.
        /// </summary>
        private AudioSource voiceSample;
        private IDisposable voiceDisposable;

        private event Action CloseEvent;

        public static void Show(OptionPresenter prefab)
        {
            OptionPresenter option = Instantiate(prefab);
            option.OnInitialize();
            // The spec is captured before opening so the close callback can tell whether the
            // graphic level changed.
            Spec spec = GameManager.UserSaveData.Spec;
            PopupWindow popup = PopupWindowManager.Open(option, () =>
            {
                GameManager.UserSaveData.Save();
                GameManager.SetQualitySettings();
                if(spec != GameManager.UserSaveData.Spec)
                {
                    Ship.ShipModelLoader.Release();
                }
                Destroy(option.gameObject);
            });
            option.SetCloseButtonEvent(()=>
            {
                popup.Close();
            });
        }

        public void OnInitialize()
        {
            UserSaveData saveData = GameManager.UserSaveData;
            // The view is refreshed before the Init calls subscribe, so the controls already hold
            // the saved values when the handlers attach.
            ChangeDisp();
            view.InitPushSettings(OnPushSettingChange);
            view.InitSoundVolume((idx, value) =>
            {
                int before = saveData.SoundVolumes[idx];
                int after = saveData.SetSoundVolume(idx, value);
                // Feedback plays only when the stored volume actually changed. If SetSoundVolume
                // returns the same value as before, nothing happens.
                if(before != after)
                {
                    switch((UserSaveData.SoundVolumeType)idx)
                    {
                        case UserSaveData.SoundVolumeType.Bgm:
                            SingletonMonoBehaviour<SoundManager>.Instance.ChangeBgmVolume(1);
                            break;
                        case UserSaveData.SoundVolumeType.Se:
                            SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(seSampleSound);
                            break;
                        case UserSaveData.SoundVolumeType.Voice:
                            // Each voice-volume change stops the current sample and cancels any
                            // pending one, then schedules a new sample 0.4 s later. Rapid slider
                            // moves therefore play only one sample, after the last change.
                            if(voiceSample != null && voiceSample.isPlaying)
                            {
                                voiceSample.Stop();
                            }
                            if(voiceDisposable != null)
                            {
                                voiceDisposable.Dispose();
                            }
                            voiceDisposable = this.DelayTime(0.4f).Subscribe(_ =>
                            {
                                voiceSample = SingletonMonoBehaviour<SoundManager>.Instance.PlayVoice(voiceSampleSound);
                            }, () =>
                            {
                                // The completion handler clears the handle so the next change
                                // knows nothing is pending.
                                voiceDisposable = null;
                            });
                            break;
                    }
                }
            });
            view.InitGraphicSettings(idx =>
            {
                // The toggle index is cast straight to Spec, so toggle order must follow the Spec
                // values.
                saveData.Spec = (Spec)idx;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySe(graphicChangeSe);
            });
            // 初期化ボタン押下時
            view.InitializeButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => SetOptionInitializeConfirm());
            // 閉じるボタン押下時
            view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                // CloseEvent is set only through SetCloseButtonEvent, so it may still be null when
                // the button is pressed.
                if(CloseEvent != null)
                {
                    CloseEvent();
                }
            });
        }

        public void SetCloseButtonEvent(Action closeEvent)
        {
            // Assignment replaces any earlier handler rather than adding one.
            CloseEvent = closeEvent;
        }

        /// <summary>
        /// 表示を最新化する
        /// </summary>
        public void ChangeDisp()
        {
			UserSaveData saveData = GameManager.UserSaveData;
			view.RefreshPushSettings(saveData.PushSettings);
			view.RefreshSoundVolume(saveData.SoundVolumes);
			view.RefreshGraphicSettings((int)saveData.Spec);
		}

		public bool OnPushSettingChange(int idx)
        {
			UserSaveData saveData = GameManager.UserSaveData;
			// Flips the stored flag and returns the new state, which the view uses to show on or
			// off.
			saveData.PushSettings[idx] = !saveData.PushSettings[idx];
			return saveData.PushSettings[idx];
		}

		public void SetOptionInitializeConfirm()
        {
			UserSaveData saveData = GameManager.UserSaveData;
			string title = TextManager.Get(VELBEVEX.Text.SubMenu.Confirm);
			string message = TextManager.Get(VELBEVEX.Text.SubMenu.OptionResetWarning);
			// On confirm, settings are reset to defaults and the view is refreshed from them; the
			// other choice passes no action.
			PopupWindowManager.OpenSelect(title, message, () =>
			{
				saveData.SetDefaultSetting();
				ChangeDisp();
			}, null, false);
		}
	}
}
