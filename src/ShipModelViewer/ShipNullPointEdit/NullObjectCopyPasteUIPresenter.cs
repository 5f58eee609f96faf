/*
 * Runs the copy and paste buttons. Paste starts greyed out and non-interactable, and the first
 * copy click enables it. After that, only another Initialize call disables it again.
 */
using UnityEngine;
using UniRx;
using System;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectCopyPasteUIPresenter : MonoBehaviour
	{
		[SerializeField]
		private NullObjectCopyPasteUIView view;

		public void Initialize()
		{
			this.SetPasteActive(false);

			this.view.CopyButton.OnClickAsObservable()
				.Subscribe (_ =>
					{
						this.SetPasteActive(true);
					});
		}

		public IObservable<Unit> OnClickCopyButtonAsObservable()
		{
			return	this.view.CopyButton.OnClickAsObservable();
		}

		public IObservable<Unit> OnClickPasteButtonAsObservable()
		{
			return this.view.PasteButton.OnClickAsObservable();
		}

		public void SetFieldActive(bool active)
		{
			// Toggles only the panel-wide grey-out image; the buttons' interactable flags are
			// unchanged.
			this.view.GrayoutImage.enabled = !active;
		}

		private void SetPasteActive(bool active)
		{
			this.view.PasteButtonGrayoutImage.enabled = !active;
			this.view.PasteButton.interactable = active;
		}
	}
}
