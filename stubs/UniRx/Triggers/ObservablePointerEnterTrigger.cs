// Stand-in for UniRx's ObservablePointerEnterTrigger: the object's OnPointerEnter events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerEnterTrigger : ObservableTriggerBase, IPointerEnterHandler
    {
        Subject<PointerEventData> pointerEnter;

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (pointerEnter != null) pointerEnter.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerEnterAsObservable()
        {
            return pointerEnter ?? (pointerEnter = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (pointerEnter != null) pointerEnter.OnCompleted();
        }
    }
}
