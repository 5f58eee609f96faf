/*
 * Moves one tab's view between its original parent and a shared top layer. The hidden panel is
 * turned off while the view is raised and back on while it is lowered.
 */
using UnityEngine;
using System;
using UniRx;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
	public class HeaderButton : MonoBehaviour
	{
		[SerializeField]
		private HeaderButtonView view;

		[SerializeField]
		private Button button;

		private RectTransform defalutTransform;

		public void OnAwake()
		{
			// The home parent is this button's own parent, captured here. SetInitLayer returns the
			// view to it, so OnAwake must run before any layer change.
			this.defalutTransform = (this.transform.parent as RectTransform);
			this.view.HiddenPanel.enabled = true;
		}

		public void SetObserver(Action onClick)
		{
			this.button.OnClickAsObservableWithTime(0.5f).Subscribe(delegate(Unit x)
			{
				onClick();
			});
		}

		public void SetInitLayer()
		{
			this.view.HiddenPanel.enabled = true;
			this.view.transform.SetParent(this.defalutTransform);
		}

		public void SetLayer(Transform transform)
		{
			this.view.HiddenPanel.enabled = false;
			this.view.transform.SetParent(transform);
		}

		public void SetHiddenPanel(bool isHide)
		{
			this.view.HiddenPanel.enabled = isHide;
		}
	}
}
