/*
 * Forwards drag and end-of-drag pointer events to callbacks set through Init.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    /// <summary>
    /// UI上でのドラッグを通知する
    /// </summary>
    public class ProfileIconSwipeComponent : EventTrigger
    {
        private Action<PointerEventData> onDrag;
        private Action<PointerEventData> onEndDrag;

        /// <summary>
        /// Must be called before the first drag, because both overrides invoke their delegate with
        /// no null check.
        /// </summary>
        public void Init(Action<PointerEventData> onDrag, Action<PointerEventData> onEndDrag)
        {
            this.onDrag = onDrag;
            this.onEndDrag = onEndDrag;
        }

        public override void OnDrag(PointerEventData data)
        {
            onDrag(data);
        }

        public override void OnEndDrag(PointerEventData data)
        {
            onEndDrag(data);
        }
    }
}
