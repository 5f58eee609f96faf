// Stand-in for UniRx's ObservablePointerClickTrigger: the object's OnPointerClick events (from the EventSystems stand-in) as a stream.
using System;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    public class ObservablePointerClickTrigger : ObservableTriggerBase, IPointerClickHandler
    {
        Subject<PointerEventData> pointerClick;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (pointerClick != null) pointerClick.OnNext(eventData);
        }

        public IObservable<PointerEventData> OnPointerClickAsObservable()
        {
            return pointerClick ?? (pointerClick = new Subject<PointerEventData>());
        }

        protected override void RaiseOnCompletedOnDestroy()
        {
            if (pointerClick != null) pointerClick.OnCompleted();
        }
    }
}
