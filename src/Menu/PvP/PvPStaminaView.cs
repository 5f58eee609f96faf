/*
 * Shows PvP stamina as current over maximum and mirrors the current value into the Ticket reactive
 * property. SetTicket redraws once, then again on each value and on completion of the model's
 * CurrentRecoverTime stream.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace Marine.Menu.PvP
{
    public class PvPStaminaView : MonoBehaviour
    {
        [SerializeField]
        private Text fuelCount = null;

        [SerializeField]
        private Button recoverButton;


        public Button RecoverButton
        {
            get { return recoverButton; }
        }

        private IDisposable updateDisposable;

        private ReactiveProperty<int> ticket = new ReactiveProperty<int>();
        public ReactiveProperty<int> Ticket { get { return ticket; } }

        public void SetTicket(StaminaModel model)
        {
            SetTicketCount(model);

            // Disposing the previous subscription keeps repeated SetTicket calls from stacking
            // redraw handlers. AddTo ties the new subscription to this component's lifetime.
            if (updateDisposable != null)
            {
                updateDisposable.Dispose();
            }
            updateDisposable = model.CurrentRecoverTime.Subscribe(st =>
            {
                SetTicketCount(model);
            },
            () =>
            {
                SetTicketCount(model);
                updateDisposable = null;
            })
            .AddTo(this);
        }

        public void SetTicketCount(StaminaModel model)
        {
            int currentValue = model.CurrentValue;
            int maxValue = model.MaxValue;
            // Both values are padded to two digits, e.g. 3 of 10 gives "03 / 10". When current
            // reaches or passes max, the current part is wrapped in a rich-text color tag.
            if (currentValue < maxValue)
                fuelCount.text = string.Format("{0:D2} / {1:D2}", currentValue, maxValue);
            else
                fuelCount.text = string.Format("<color={2}>{0:D2}</color> / {1:D2}", currentValue, maxValue, MenuConfig.HighColorCode);

            ticket.Value = currentValue;
        }
    }
}
