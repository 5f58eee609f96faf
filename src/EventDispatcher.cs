/*
 * An EventTrigger whose begin-drag and end-drag callbacks invoke the StartDrag and EndDrag
 * delegates. Both default to empty lambdas, so they can be called before anyone assigns them.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Marine
{
    public class EventDispatcher : EventTrigger
    {
        public System.Action StartDrag = () => { };
        public System.Action EndDrag = () => { };

        /// <summary>
        /// Base is not called, so BeginDrag and EndDrag entries in the trigger list do not run.
        /// </summary>
        public override void OnBeginDrag(PointerEventData data)
        {
            StartDrag();
        }

        public override void OnEndDrag(PointerEventData data)
        {
            EndDrag();
        }
    }
}
