/*
 * Base for middle-sized icons that routes state changes to the subclass's IconMiddleBaseView and
 * manages text effects and button events. An array of messages can be shown as a text effect and
 * cycled by NextMsg, which advances on every second call. Click handlers are added through
 * SetObserver or SetObserverTimeZero, while long-press handling keeps a single disposable
 * subscription. Subclasses call OnDetailClose to run whatever callback an owner registered with
 * SetOnDetailClose.
 */
using VELBEVEX;
using System;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public abstract class IconMiddleBase : MonoBehaviour
    {
        public enum DetailButtonMode
        {
            None,
            Press,
            LongPress,
        }

        public enum TextEffectType
        {
            Positive,
            Negative,
            Blue,
            Attention,
        }

        public delegate void DetailCloseEvent();

        /// <summary>
        /// Last array passed to the array overload of SetTextEffect; while it is null NextMsg does
        /// nothing.
        /// </summary>
        private string[] message;
        private TextEffectType effectType;
        private int messageNo;
        /// <summary>
        /// Call counter for NextMsg; only its parity matters, and after the first call it stays at
        /// 1 or 2.
        /// </summary>
        private int evenNo;
        /// <summary>
        /// The one live long-press subscription, disposed before a new one replaces it.
        /// </summary>
        private IDisposable longPressDisposable;
        private DetailCloseEvent onDetailClose;

        protected abstract IconMiddleBaseView BaseView { get; }


        public void SetTextEffect(bool b, string text = null, TextEffectType type = TextEffectType.Positive)
        {
            BaseView.SetTextEffect(b, text, type);
        }

        /// <summary>
        /// messageNo is kept here and restarts at 0 when it is past the end of the new array; the
        /// index also starts at 0 on first use or after ResetMessageNo.
        /// </summary>
        public void SetTextEffect(bool b, string[] str, TextEffectType type = TextEffectType.Positive)
        {
            message = str;
            effectType = type;
            if (b)
            {
                if (messageNo >= message.Length)
                {
                    messageNo = 0;
                }
                // An empty array shows the effect with null text rather than indexing out of
                // range.
                BaseView.SetTextEffect(b, message.Length > 0 ? message[messageNo] : null, effectType);
            }
            else
            {
                // Turning the effect off ignores the given type and passes Positive with no text.
                BaseView.SetTextEffect(b, null, TextEffectType.Positive);
            }
        }

        public void NextMsg()
        {
            if(message == null)
            {
                return;
            }
            // Traced from 0: calls 1, 3 and 5 reach an odd count and advance, calls 2 and 4 do
            // nothing, so the message changes on every second call.
            evenNo++;
            if(evenNo % 2 == 1)
            {
                // Pulling the counter back to 1 keeps it cycling between 1 and 2, so it never
                // grows toward overflow.
                evenNo = 1;
                if (message.Length > 0)
                {
                    messageNo++;
                    // Wraps to the first message after the last; with three messages the index
                    // runs 0, 1, 2, 0.
                    if(messageNo == message.Length)
                    {
                        messageNo = 0;
                    }

                    BaseView.SetTextEffect(true, message[messageNo], effectType);
                }
            }
        }

        public void ResetMessageNo()
        {
            this.messageNo = 0;
        }

      

        public virtual void SetEmpty(bool isEmpty)
        {
            BaseView.SetEmpty(isEmpty);
        }

        public void SetFocus(bool focus)
        {
            BaseView.Focus = focus;
        }

        public bool GetFocus()
        {
            return BaseView.Focus;
        }

        /// <summary>
        /// SetEnable and GetEnable are the inverse of the disable panel: enabled means the panel is
        /// off.
        /// </summary>
        public void SetEnable(bool enable)
        {
            BaseView.SetDisablePanel(!enable);
        }

        public bool GetEnable()
        {
            return !BaseView.GetDisablePanel();
        }

        public void SetDisablePanel(bool disable)
        {
            BaseView.SetDisablePanel(disable);
        }

        public void SetPossession(bool possession)
        {
            BaseView.SetPossession(possession);
        }

        public void SetEnableButton(bool enable)
        {
            BaseView.Button.enabled = enable;
        }

        /// <summary>
        /// Unlike SetLongPressObserver, the subscription is not stored, so calling this again adds
        /// a second handler beside the first.
        /// </summary>
        public void SetObserver(Action onClick)
        {
            BaseView.Button.OnClickAsObservableWithTime()
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        /// <summary>
        /// Same as SetObserver but subscribes to the plain UniRx OnClickAsObservable stream.
        /// </summary>
        public void SetObserverTimeZero(Action onClick)
        {
            BaseView.Button.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    onClick();
                });
        }

        public void SetLongPressObserver(Action onLongPress)
        {
            // Disposed before replacing, so repeated calls leave a single long-press handler.
            if (longPressDisposable != null)
            {
                longPressDisposable.Dispose();
                longPressDisposable = null;
            }

            longPressDisposable =  BaseView.Button.OnLongPressAsObservable() 
                .Subscribe((_) =>
                {
                    onLongPress();
                });
        }

        /// <summary>
        /// Only one callback is kept; a later call replaces the earlier one.
        /// </summary>
        public void SetOnDetailClose(DetailCloseEvent onDetailClose)
        {
            this.onDetailClose = onDetailClose;
        }

        /// <summary>
        /// Called by subclasses after a detail popup closes; does nothing when no callback was set.
        /// </summary>
        protected void OnDetailClose()
        {
            if (this.onDetailClose != null)
            {
                this.onDetailClose();
            }
        }

        public void SetFilterData(ListFilterData data)
        {
            BaseView.SetFilterData(data);
        }
    }
}
