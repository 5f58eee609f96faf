// Stand-in for UniRx's ObservableTriggerBase: base of the trigger components that turn the engine's
// messages into streams; when the object is destroyed each trigger completes its streams.
using UnityEngine;

namespace UniRx.Triggers
{
    public abstract class ObservableTriggerBase : MonoBehaviour
    {
        void OnDestroy()
        {
            RaiseOnCompletedOnDestroy();
        }

        protected abstract void RaiseOnCompletedOnDestroy();

        // The trigger of type T on the object, added when there is none yet.
        internal static T GetOrAdd<T>(GameObject gameObject) where T : Component
        {
            var trigger = gameObject.GetComponent<T>();
            if (trigger == null) trigger = gameObject.AddComponent<T>();
            return trigger;
        }
    }
}
