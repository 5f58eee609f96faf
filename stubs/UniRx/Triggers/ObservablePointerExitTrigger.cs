// Stand-in for UniRx's ObservablePointerExitTrigger: the object's OnPointerExit events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerExitTrigger : ObservableTriggerBase, IPointerExitHandler
    {
        Subject<PointerEventData> pointerExit;

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if (pointerExit != null) pointerExit.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerExitAsObservable()
        {
            return pointerExit ?? (pointerExit = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (pointerExit != null) pointerExit.OnCompleted();
        }
    }
}
