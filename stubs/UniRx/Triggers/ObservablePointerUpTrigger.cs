// Stand-in for UniRx's ObservablePointerUpTrigger: the object's OnPointerUp events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerUpTrigger : ObservableTriggerBase, IPointerUpHandler
    {
        Subject<PointerEventData> pointerUp;

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            if (pointerUp != null) pointerUp.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerUpAsObservable()
        {
            return pointerUp ?? (pointerUp = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (pointerUp != null) pointerUp.OnCompleted();
        }
    }
}
