// Stand-in for UniRx's ObservableEventTrigger: a component that gives the object's pointer events
// (from the EventSystems stand-in) as streams.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservableEventTrigger : ObservableTriggerBase, IPointerDownHandler
    {
        Subject<PointerEventData> onPointerDown;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (onPointerDown != null) onPointerDown.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerDownAsObservable()
        {
            return onPointerDown ?? (onPointerDown = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (onPointerDown != null) onPointerDown.OnCompleted();
        }
    }
}
