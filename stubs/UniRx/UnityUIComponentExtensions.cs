// Stand-in for UniRx's UnityUIComponentExtensions: the UI components' events (UI stand-in) as streams,
// and SubscribeToText. OnValueChangedAsObservable sends the current value first, then each change.
using System;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return FromUnityEvent(button.onClick);
        }

        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle)
        {
            return CurrentThenChanges(() => toggle.isOn, toggle.onValueChanged);
        }

        public static IObservable<float> OnValueChangedAsObservable(this Slider slider)
        {
            return CurrentThenChanges(() => slider.value, slider.onValueChanged);
        }

        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField)
        {
            return CurrentThenChanges(() => inputField.text, inputField.onValueChanged);
        }

        public static IObservable<string> OnEndEditAsObservable(this InputField inputField)
        {
            return FromUnityEvent(inputField.onEndEdit);
        }

        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text)
        {
            return source.Subscribe(x => text.text = x.ToString());
        }

        static IObservable<Unit> FromUnityEvent(UnityEvent unityEvent)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        static IObservable<T> FromUnityEvent<T>(UnityEvent<T> unityEvent)
        {
            return Rx.Create<T>(observer =>
            {
                UnityAction<T> listener = observer.OnNext;
                unityEvent.AddListener(listener);
                return Disposable.Create(() => unityEvent.RemoveListener(listener));
            });
        }

        static IObservable<T> CurrentThenChanges<T>(Func<T> current, UnityEvent<T> changed)
        {
            return Rx.Create<T>(observer =>
            {
                observer.OnNext(current());
                return FromUnityEvent(changed).Subscribe(observer);
            });
        }
    }
}
