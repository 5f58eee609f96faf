// Stand-in for UniRx's ObservableBeginDragTrigger: the object's OnBeginDrag events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservableBeginDragTrigger : ObservableTriggerBase, IBeginDragHandler
    {
        Subject<PointerEventData> beginDrag;

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (beginDrag != null) beginDrag.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnBeginDragAsObservable()
        {
            return beginDrag ?? (beginDrag = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (beginDrag != null) beginDrag.OnCompleted();
        }
    }
}
