/*
 * Drives one fleet entry in a list through its view. Init clears the focus, the selected flag icon
 * and the expedition marker. SetData fills in the name and power, and for a FleetModel it shows a
 * warning when the fleet's cost exceeds the player's limit. SetObserver forwards clicks to an
 * action supplied by the caller.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Marine;

namespace Marine.Menu.Fleet
{
	public class FleetButton : MonoBehaviour
	{
		#region SerializeField
		[SerializeField]
		private	FleetButtonView view;
		#endregion

		#region private
		/// <summary>
		/// 艦隊のインデックス
		/// </summary>
		private int index;
		#endregion

		#region property
		/// <summary>
		/// 艦隊のインデックス
		/// </summary>
		public int Index { set { this.index = value; } get { return this.index; } }

		/// <summary>
		/// This toggles only the Button component, so when false the entry stays visible but stops
		/// reacting to clicks.
		/// </summary>
		public bool Enable { get { return this.view.Button.enabled; } set { this.view.Button.enabled = value; } }

        #endregion
        public void Init()
        {
            view.SetFocus(false);
            IsShowSelectedFlagIcon  = false;
            view.OnExpeditionImage.enabled = false;
        }

        public void SetData(string fleetName, int fleetPower)
        {
            this.view.FleetName.text = fleetName;
            this.view.SetPower(fleetPower);
        }

        public void SetData(FleetModel model)
        {
            // Only a cost strictly above the limit triggers the warning; a cost equal to the limit
            // clears it.
            if (model.GetCost() > GameModel.Instance.PlayerModel.ContentsLimit.FleetCost)
            {
                SetTextEffect(true, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Fleet.IsCostOver));
            }
            else
            {
                SetTextEffect(false);
            }
            // The model's name is used as a format string, with the id as argument {0}.
            this.view.FleetName.text = string.Format(model.GetName, model.Id);
            this.view.SetPower(model.TotalCapability);
        }

        public void SetOnExpedition(bool isOnExpedition)
        {
            this.view.OnExpeditionImage.enabled = isOnExpedition;
        }

        public void ResetFocus()
        {
            this.view.SetFocus(false);
        }

        /// <summary>
        /// フォーカスが当てられているときの処理
        /// </summary>
        /// <param name="focus">フォーカスを当てるときはtrue</param>
        public void SetFocus(bool focus)
        {
            this.view.SetFocus(focus);
        }

        public bool IsShowSelectedFlagIcon
        {
            get { return this.view.SelectedFlagIcon.enabled; }
            set { this.view.SelectedFlagIcon.enabled = value; }
        }

        public void ShowLock(int no)
        {
            view.ShowLock(no);
        }

        public void SetObserver(Action onClick)
        {
            // Each call adds another subscription that this class never disposes, so calling it
            // twice runs onClick twice per click.
            view
                .Button
                .OnClickAsObservable()
                .Subscribe(_ => 
                {
                    onClick();
                });
        }

        public void SetTextEffect(bool b, string text = null)
        {
            this.view.SetTextEffect(b, text);
        }

    }
}
