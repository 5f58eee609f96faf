// Stand-in for UniRx's ObservableTriggerExtensions: the XxxAsObservable() calls on components and game
// objects, each adding (or reusing) the trigger component that raises the stream. Declared in namespace
// UniRx (UniRx has it in UniRx.Triggers): one src file calls UpdateAsObservable with only `using UniRx;`,
// and every file that imports UniRx.Triggers imports UniRx as well.
using System;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        }

        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableUpdateTrigger>(gameObject).UpdateAsObservable();
        }

        public static IObservable<Unit> LateUpdateAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableLateUpdateTrigger>(component.gameObject).LateUpdateAsObservable();
        }

        public static IObservable<Unit> OnEnableAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableEnableTrigger>(component.gameObject).OnEnableAsObservable();
        }

        public static IObservable<Unit> OnDisableAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableEnableTrigger>(component.gameObject).OnDisableAsObservable();
        }

        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject)
        {
            if (gameObject == null) return System.Reactive.Linq.Observable.Empty<Unit>();
            return ObservableTriggerBase.GetOrAdd<ObservableEnableTrigger>(gameObject).OnDisableAsObservable();
        }

        // A destroyed (or missing) object answers at once.
        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null) return Observable.Return(Unit.Default);
            return ObservableTriggerBase.GetOrAdd<ObservableDestroyTrigger>(component.gameObject).OnDestroyAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservablePointerDownTrigger>(component.gameObject).OnPointerDownAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservablePointerUpTrigger>(component.gameObject).OnPointerUpAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservablePointerClickTrigger>(component.gameObject).OnPointerClickAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservablePointerEnterTrigger>(component.gameObject).OnPointerEnterAsObservable();
        }

        public static IObservable<PointerEventData> OnPointerExitAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservablePointerExitTrigger>(component.gameObject).OnPointerExitAsObservable();
        }

        public static IObservable<PointerEventData> OnBeginDragAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservableBeginDragTrigger>(component.gameObject).OnBeginDragAsObservable();
        }

        public static IObservable<PointerEventData> OnDragAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservableDragTrigger>(component.gameObject).OnDragAsObservable();
        }

        public static IObservable<PointerEventData> OnEndDragAsObservable(this UIBehaviour component)
        {
            if (component == null || component.gameObject == null) return System.Reactive.Linq.Observable.Empty<PointerEventData>();
            return ObservableTriggerBase.GetOrAdd<ObservableEndDragTrigger>(component.gameObject).OnEndDragAsObservable();
        }
    }
}
