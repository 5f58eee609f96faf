// Stand-in for UniRx's ObservablePointerDownTrigger: the object's OnPointerDown events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerDownTrigger : ObservableTriggerBase, IPointerDownHandler
    {
        Subject<PointerEventData> pointerDown;

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (pointerDown != null) pointerDown.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerDownAsObservable()
        {
            return pointerDown ?? (pointerDown = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (pointerDown != null) pointerDown.OnCompleted();
        }
    }
}
