/*
 * Drives a row of header tab buttons so that one sits on the view's top layer. OnAwake must run
 * first so each button records its home parent. OnInitialize then raises the default tab.
 * SetObserver makes any click reset every button, raise the clicked one and report its index.
 */
using VELBEVEX;
using System;
using UnityEngine;

namespace Marine.Menu.Fleet
{
	public class FleetHeaderTab : MonoBehaviour
	{
		[SerializeField]
		private FleetHeaderTabView view;

		public void OnAwake()
		{
			for (int i = 0; i < this.view.Buttons.Length; i++)
			{
				this.view.Buttons[i].OnAwake();
			}
		}

		public void OnInitialize(int defaultNo)
		{
			this.view.Buttons[defaultNo].SetHiddenPanel(false);
			this.SetInitLayer();
			this.view.Buttons[defaultNo].SetLayer(this.view.TopLayer);
		}

		public void SetObserver(Action<int> onClick)
		{
			for (int i = 0; i < this.view.Buttons.Length; i++)
			{
				// Copying i keeps each closure bound to its own button index.
				int index = i;
				this.view.Buttons[index].SetObserver(delegate
				{
					this.SetInitLayer();
					this.view.Buttons[index].SetLayer(this.view.TopLayer);
					onClick(index);
				});
			}
		}

		private void SetInitLayer()
		{
			for (int i = 0; i < this.view.Buttons.Length; i++)
			{
				this.view.Buttons[i].SetInitLayer();
			}
		}
	}
}
