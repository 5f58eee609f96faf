// Stand-in for UniRx's ObservableDragTrigger: the object's OnDrag events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservableDragTrigger : ObservableTriggerBase, IDragHandler
    {
        Subject<PointerEventData> drag;

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (drag != null) drag.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnDragAsObservable()
        {
            return drag ?? (drag = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (drag != null) drag.OnCompleted();
        }
    }
}
