/*
 * Holds the option screen's controls and binds them by index: push-setting buttons, volume sliders
 * with step buttons, and graphic-level toggles. Each Init method subscribes a callback that
 * receives the control's index. Each Refresh method writes saved values in. Index i of each
 * control array corresponds to index i of the matching save-data array.
 */
using VELBEVEX;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.SubMenu.Popup
{
    public class OptionView : MonoBehaviour
    {
        [SerializeField]
        private PushSettingData[] pushSettings;
        [SerializeField]
        private VolumeSettingData[] volumeSettings;
        [SerializeField]
        private Toggle[] graphicLevelToggles;

        [SerializeField]
        private Button initializeButton;
        public Button InitializeButton
        {
            get { return initializeButton; }
        }

        [SerializeField]
        private Button closeButton;
        public Button CloseButton
        {
            get { return closeButton; }
        }

        public void InitPushSettings(OnPushSettingChange onPushChange)
        {
            for(int i = 0; i < pushSettings.Length; ++i)
            {
                // The loop variable is copied so each closure captures its own index instead of
                // the final value of i.
                int idx = i;
                pushSettings[i].button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
                    // The callback returns the new state, and the display is set from that return
                    // value rather than toggled locally.
                    bool isOn = onPushChange(idx);
                    SetPushSetting(pushSettings[idx], isOn);
                });
            }
        }

        /// <summary>
        /// プッシュ設定表示を最新化する
        /// </summary>
        public void RefreshPushSettings(bool[] settings)
        {
            // settings must have at least as many entries as pushSettings, or indexing throws.
            for(int i = 0; i < pushSettings.Length; ++i)
            {
                SetPushSetting(pushSettings[i], settings[i]);
            }
        }

        /// <summary>
        /// プッシュのボタン表示を最新化する
        /// </summary>
        public void SetPushSetting(PushSettingData data, bool isOn)
        {
            data.on.SetActive(isOn);
            data.off.SetActive(!isOn);
        }

        public void InitSoundVolume(OnVolumeChange onVolumeChange)
        {
            for(int i = 0; i < volumeSettings.Length; ++i)
            {
                int idx = i;
                VolumeSettingData data = volumeSettings[i];
                data.slider.OnValueChangedAsObservable().Subscribe(_ => onVolumeChange(idx, (int)data.slider.value));
                // The step buttons change the slider by 1, which raises its value-changed event
                // and so reaches onVolumeChange. The slider keeps the value within its range.
                data.upButton.OnClickAsObservable().Subscribe(_ => data.slider.value += 1);
                data.downButton.OnClickAsObservable().Subscribe(_ => data.slider.value -= 1);
            }
        }

        public void RefreshSoundVolume(int[] volumeSettings)
        {
            for(int i = 0; i < this.volumeSettings.Length; ++i)
            {
                // Setting slider.value raises the slider's change event when the value differs, so
                // a refresh also runs the volume handlers.
                this.volumeSettings[i].slider.value = volumeSettings[i];
            }
        }

        public void InitGraphicSettings(System.Action<int> onChange)
        {
			int maxLevelIndex = 3;
			// The device spec limits how many levels are offered: Low 1, Medium 2, High or
			// anything else 3. For example, with Medium, toggles 0 and 1 are shown and subscribed.
			switch(PerformanceChecker.GetSpec())
			{
				case Spec.Low:
					maxLevelIndex = 1;
					break;

				case Spec.Medium:
					maxLevelIndex = 2;
					break;

				case Spec.High:
					maxLevelIndex = 3;
					break;
			}

			for(int i = 0; i < maxLevelIndex; ++i)
			{
				// The guard keeps the index inside the toggle array if fewer toggles are assigned
				// than levels.
				if(i < this.graphicLevelToggles.Length)
				{
					int idx = i;
					this.graphicLevelToggles[i].gameObject.SetActive(true);
					this.graphicLevelToggles[i].OnValueChangedAsObservable().Subscribe(isOn =>
					{
						// A toggle turning off also raises the event, so only the one turning on
						// reports its index.
						if(isOn)
						{
							onChange.Invoke(idx);
						}
					});
				}
			}
		}

        public void RefreshGraphicSettings(int type)
        {
            for(int i = 0; i < graphicLevelToggles.Length; ++i)
            {
                // Only the toggle at index type is on. A type outside the array turns every toggle
                // off.
                graphicLevelToggles[i].isOn = (i == type);
            }
        }

	}
}
