/*
 * Coordinates the edit panel for a selected null object: rotation slider, position fields,
 * copy/paste, drop button and display toggles. Initialize starts everything disabled and wires
 * copy and paste so each acts on position and rotation together. OnSelectNullObject and
 * OnDeselectNullObject switch the same set of controls on or off. The observable methods relay
 * control events from the child presenters to the caller.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	public class NullObjectControllUIPresenter : MonoBehaviour
	{
		[SerializeField]
		private NullObjectControllUIView view;

		public bool IsShowText
		{
			get
			{
				return this.view.ShowTextToggle.isOn;
			}
		}

		public bool IsShowLine
		{
			get
			{
				return this.view.ShowLineToggle.isOn;
			}
		}

		public float GetLastRotationSliderValue()
		{
			return this.view.RotationSlider.LastSliderValue;
		}

		public void Initialize()
		{
			// The drop grey-out stays shown until a null object is selected.
			this.SetDropActive(false);

			this.view.RotationSlider.Initialize();
			this.view.PositionUIPresenter.Initialize();
			this.view.CopyPasteUI.Initialize();
			this.view.RotationSlider.SetSliderActive(false);

			this.view.CopyPasteUI.OnClickCopyButtonAsObservable()
				.Subscribe(_ =>
					{
						this.Copy();
					});

			this.view.CopyPasteUI.OnClickPasteButtonAsObservable()
				.Subscribe(_ =>
					{
						this.Paste();
					});

			this.view.ShowLineToggle.OnValueChangedAsObservable()
				.Subscribe(isOn =>
					{
					});
		}

		public void OnSelectNullObject()
		{
			this.SetDropActive(true);
			this.view.RotationSlider.SetSliderActive(true);
			this.view.PositionUIPresenter.SetFieldActive(true);
			this.view.CopyPasteUI.SetFieldActive(true);
		}

		public void OnDeselectNullObject()
		{
			this.SetDropActive(false);
			this.view.RotationSlider.SetSliderActive(false);
			this.view.PositionUIPresenter.SetFieldActive(false);
			this.view.CopyPasteUI.SetFieldActive(false);
			// Position fields are cleared only on deselect; selecting does not reset them.
			this.view.PositionUIPresenter.ResetPosition();
		}

		public void SetSliderRotation(Vector3 eulerAngles)
		{
			// Only the Y Euler angle reaches the slider; X and Z are dropped.
			this.view.RotationSlider.SetValue(eulerAngles.y);
		}

		public void SetLocalPosition(Vector3 localPosition)
		{
			this.view.PositionUIPresenter.SetPosition(localPosition);
		}

		public IObservable<bool> OnChangeTextToggleAsObservable()
		{
			return this.view.ShowTextToggle.OnValueChangedAsObservable();
		}

		public IObservable<bool> OnChangeLineToggleAsObservable()
		{
			return this.view.ShowLineToggle.OnValueChangedAsObservable();
		}

		public IObservable<Unit> OnClickDropButtonAsObservable()
		{
			return this.view.NullDropButton.OnClickAsObservable();
		}

		public IObservable<float> OnChangeRotationSliderAsObservable()
		{
			return this.view.RotationSlider.OnSliderValueChangedAsObservable();
		}

		public IObservable<float> OnReleaseRotationSliderAsObservable()
		{
			return this.view.RotationSlider.OnReleaseRotationSliderAsObservable();
		}

		public IObservable<float> OnEnterRotationSliderValueAsObservable()
		{
			return this.view.RotationSlider.OnEnterRotationSliderValueAsObservable();
		}

		public IObservable<Vector3> OnEnterPositionAsObservable()
		{
			// Filters the same stream as OnChangePositionAsObservable, keeping only values emitted
			// while a position input field has focus.
			return this.view.PositionUIPresenter.OnChangeValueAsObservable()
				.Where(_ => this.view.PositionUIPresenter.IsFocusInputField());
		}

		public IObservable<Vector3> OnChangePositionAsObservable()
		{
			return this.view.PositionUIPresenter.OnChangeValueAsObservable();
		}

		/// <summary>
		/// Position is copied before rotation, and Paste applies them in the same order.
		/// </summary>
		private void Copy()
		{
			this.view.PositionUIPresenter.CopyPosition();
			this.view.RotationSlider.CopySliderValue();
		}

		private void Paste()
		{
			this.view.PositionUIPresenter.PastePosition();
			this.view.RotationSlider.PasteSliderValue();
		}

		private void SetDropActive(bool active)
		{
			// Only the grey-out image is switched; the drop button's interactable flag is left
			// unchanged.
			this.view.DropButtonGrayoutImage.enabled = !active;
		}
	}
}
