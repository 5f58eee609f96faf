// Stand-in for UniRx's ObservableEndDragTrigger: the object's OnEndDrag events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservableEndDragTrigger : ObservableTriggerBase, IEndDragHandler
    {
        Subject<PointerEventData> endDrag;

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (endDrag != null) endDrag.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnEndDragAsObservable()
        {
            return endDrag ?? (endDrag = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (endDrag != null) endDrag.OnCompleted();
        }
    }
}
