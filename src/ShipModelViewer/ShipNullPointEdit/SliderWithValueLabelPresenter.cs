/*
 * Couples a slider with an optional input field and optional copy and paste buttons, keeping both
 * views of the value in step. Slider changes rewrite the field text, and focused typing is clamped
 * to [min, max] and pushed to the slider. Initialize must be called first: it applies the
 * serialized range, records the resulting slider value as the reset default, and wires the
 * subscriptions. Callers observe changes through three streams: raw slider changes, the end of a
 * drag, and values typed into the field.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>スライダーに数値入力UIを合体させたやつ</summary>
    public class SliderWithValueLabelPresenter : MonoBehaviour
    {
        [SerializeField]
        private SliderWithValueLabelView view;

        [SerializeField, Header("スライダー最小値")]
        private float min = 0;

        [SerializeField, Header("スライダー最大値")]
        private float max = 1f;

        /// <summary>
        /// Slider value read right after the range is applied in Initialize. Reset returns the
        /// slider to it.
        /// </summary>
        private float defaultValue;

        private SliderWithValueLabelModel model = new SliderWithValueLabelModel();

        /// <summary>
        /// Set when a drag begins, so it holds the value from before the drag, not after it.
        /// </summary>
        public float LastSliderValue { get; private set; }

        public System.IObservable<float> OnSliderValueChangedAsObservable()
        {
            return view.Slider.OnValueChangedAsObservable().DistinctUntilChanged();
        }

        public System.IObservable<float> OnReleaseRotationSliderAsObservable()
        {
            // Emits LastSliderValue when a drag ends, which is the value the drag started from.
            // DistinctUntilChanged suppresses a drag that starts from the same value as the
            // previous one.
            return view.Slider.OnEndDragAsObservable().Select(_ => LastSliderValue).DistinctUntilChanged();
        }

        /// <summary>インプットフィールドから回転量を決める</summary>
        public System.IObservable<float> OnEnterRotationSliderValueAsObservable()
        {
            // The parsed number passes from the Where filter to Select through this captured
            // local, and each call gets its own variable. Typed values are not clamped here,
            // unlike in the handler wired in Initialize.
            float value = 0;
            return view.InputField.OnValueChangedAsObservable()
                // フォーカスあるとき値変更
                .Where(_ => view.InputField.isFocused)
                // パースできるとき値変更
                .Where(text => float.TryParse(text, out value))
                .Select(text => value)
                .DistinctUntilChanged();
        }


        /// <summary>回転量スライダーの値を変更</summary>
        public void SetValue(float value)
        {
            // Unity clamps the value to the slider's range. After Initialize, the change also
            // rewrites the input field text when a field is assigned.
            view.Slider.value = value;
        }


        /// <summary>回転量スライダー操作許可</summary>
        public void SetSliderActive(bool active)
        {
            // Only the overlay changes here; the slider's interactable flag is not touched.
            view.GrayoutImage.enabled = !active;
        }


        /// <summary>回転量スライダーリセット</summary>
        public void Reset()
        {
            view.Slider.value = defaultValue;
        }


        /// <summary>
        /// The copy button, paste button and paste overlay are optional in the view, hence the null
        /// checks.
        /// </summary>
        private void SetPasteActive(bool active)
        {
            if (view.PasteButton != null)
            {
                view.PasteButton.interactable = active;
            }

            if(view.PasteButtonGrayoutImage != null)
            {
                view.PasteButtonGrayoutImage.enabled = !active;
            }
        }


        public void Initialize()
        {
            // スライダー最大、最小値設定
            view.Slider.maxValue = max;
            view.Slider.minValue = min;
            defaultValue = view.Slider.value;

            SetPasteActive(false);

            // スライダー操作時の回転量を取得
            view.Slider.OnBeginDragAsObservable()
                .Subscribe(_ =>
                {
                    LastSliderValue = view.Slider.value;
                    Debug.Log("this.lastSliderValue = " + LastSliderValue);
                });

            if (view.CopyButton != null)
            {
                view.CopyButton.OnClickAsObservable()
                    .Subscribe(_ => CopySliderValue());
            }

            if (view.PasteButton != null)
            {
                view.PasteButton.OnClickAsObservable()
                    .Subscribe(_ => PasteSliderValue());
            }


            if (view.InputField != null)
            {
                // スライダー変化時、インプットフィールドの値を変更
                OnSliderValueChangedAsObservable()
                    .Subscribe(value => view.InputField.text = value.ToString());

                
                // インプットフィールドに入力した時にスライダーの値を変更
                view.InputField.OnValueChangedAsObservable()
                    // 入力フィールドがアクティブの時しか受け付けない
                    .Where(_ => view.InputField.isFocused)
                    .Subscribe(text =>
                    {
                        // Clearing the field snaps the slider to min and writes min back as text.
                        // That write refires this handler with non-empty text, which is then
                        // parsed and clamped normally.
                        if (string.IsNullOrEmpty(text))
                        {
                            view.Slider.value = min;
                            view.InputField.text = min.ToString();
                            return;
                        }
                        bool parseable = float.TryParse(text, out var value);
                        // Text that fails to parse, such as "-", leaves the slider unchanged.
                        // Parsed values are clamped, so 1.7 with a range of 0 to 1 sets the slider
                        // to 1.
                        if (parseable) 
                        {
                            value = Mathf.Clamp(value, min, max);
                            view.Slider.value = value;
                        }
                    });
            }
        }
        
        /// <summary>スライダーの値をコピーする</summary>
        public void CopySliderValue()
        {
            model.SliderClipboard = view.Slider.value;
            // Paste becomes available only after a first copy, because the clipboard otherwise
            // holds its initial 0 rather than a copied value.
            SetPasteActive(true);
        }

        /// <summary>スライダーの値をを反映する</summary>
        public void PasteSliderValue()
        {
            // Goes through the slider, so the pasted value is clamped to the range and echoed into
            // the input field.
            view.Slider.value = model.SliderClipboard;
        }
    }
}
