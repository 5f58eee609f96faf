/*
 * Drives the row of null-slot buttons and the camera-reset and remove buttons. Initialize must run
 * first. It subscribes each slot button so that a click emits the slot's index and whether that
 * slot is the highlighted one, numbers the headers, then calls ResetHighlight. ResetHighlight dims
 * every slot, choosing colour and label from the existence flags, and clears the highlight.
 * SetHighlight does the same and then lights one slot. The flags are cloned, so later edits to the
 * caller's array do not reach the model.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
	[RequireComponent(typeof(NullObjectButtonCoreView))]
	public class NullObjectButtonCorePresenter : MonoBehaviour
	{
		[SerializeField]
		private NullObjectButtonCoreView view;

		/// <summary>
		/// Stored in HighlightIndex when no slot is lit, so the click handler's comparison is false
		/// for every slot.
		/// </summary>
		private const int ButtonIndexNothing = -1;
		private const string NullObjectButtonHeaderTextFormat = "ヌル {0}";
		private const string ButtonTextNullExist = "選択";
		private const string ButtonTextNullNotExist = "新規";
		private const string ButtonTextHighlight = "再生";

		private NullObjectButtonCoreModel model = new NullObjectButtonCoreModel();
		private Subject<NullObjectButtonClickInfo> onClickButtonSubject = new Subject<NullObjectButtonClickInfo>();

		public bool IsHighlight
		{
			get { return this.model.IsHighlight; }
		}

		public int HighlightIndex
		{
			get { return this.model.HighlightIndex; }
		}

		public IObservable<NullObjectButtonClickInfo> OnClickButtonAsObservable()
		{
			return this.onClickButtonSubject;
		}

		public IObservable<Unit> OnClickCameraResetButtonAsObservable()
		{
			return this.view.CameraResetButton.OnClickAsObservable();
		}

		public IObservable<Unit> OnClickNullObjectRemoveButtonAsObservable()
		{
			return this.view.NullObjectRemoveButton.OnClickAsObservable();
		}

		public void SetCameraResetButtonActive(bool active)
		{
			// The grey-out image is shown exactly when the button is made non-interactable;
			// SetRemoveButtonActive follows the same pattern.
			this.view.ResetButtonGrayoutImage.gameObject.SetActive(!active);
			this.view.CameraResetButton.interactable = active;
		}

		public void SetRemoveButtonActive(bool active)
		{
			this.view.NullObjectRemoveButtonGrayoutImage.gameObject.SetActive(!active);
			this.view.NullObjectRemoveButton.interactable = active;
		}

		public void Initialize(bool[] nullExists)
		{
			this.model.IsExist = (bool[])nullExists.Clone();

			for (int i = 0; i < this.view.NullObjectButtonArray.Length; i++)
			{
				NullObjectButton nullObjectButton = this.view.NullObjectButtonArray[i];
				// A per-iteration copy is needed because a C# for-loop variable is shared, so
				// without it every handler would see the final count.
				int index = i;

				nullObjectButton.Button.OnClickAsObservable()
					.Subscribe(_ =>
						{
							// The highlight is read when the click happens, not at subscription
							// time. For example, after SetHighlight(2, ...), clicking slot 2
							// passes true and clicking slot 0 passes false.
							NullObjectButtonClickInfo info = new NullObjectButtonClickInfo(index, index == this.model.HighlightIndex);
							this.onClickButtonSubject.OnNext(info);
						}
					);
			}

			for (int i = 0; i < this.view.NullObjectButtonArray.Length; i++)
			{
				NullObjectButton nullObjectButton = this.view.NullObjectButtonArray[i];
				// Headers are one-based, so slot 0 shows number 1.
				nullObjectButton.HeaderText.text = string.Format(NullObjectButtonHeaderTextFormat, i + 1);
			}

			this.ResetHighlight(nullExists);
		}

		public void ResetHighlight(bool[] nullExists)
		{
			this.model.IsExist = (bool[])nullExists.Clone();

			for (int i = 0; i < this.view.NullObjectButtonArray.Length; i++)
			{
				NullObjectButton nullObjectButton = this.view.NullObjectButtonArray[i];
				nullObjectButton.Text.color = nullObjectButton.LabelDimColor;
				nullObjectButton.HeaderText.color = nullObjectButton.LabelDimColor;
				// nullExists needs at least as many entries as there are slot buttons; a shorter
				// array throws here.
				if (this.model.IsExist[i])
				{
					nullObjectButton.Button.image.color = nullObjectButton.ButtonDimColor2;
					nullObjectButton.Text.text = ButtonTextNullExist;
				}
				else
				{
					nullObjectButton.Button.image.color = nullObjectButton.ButtonDimColor1;
					nullObjectButton.Text.text = ButtonTextNullNotExist;
				}
			}
			this.model.HighlightIndex = ButtonIndexNothing;
			this.model.IsHighlight = false;
		}

		public void SetHighlight(int buttonIndex, bool[] nullExists)
		{
			// Resetting first leaves exactly one slot lit and refreshes the existence flags.
			// buttonIndex must be a valid slot index.
			this.ResetHighlight(nullExists);

			NullObjectButton nullObjectButton = this.view.NullObjectButtonArray[buttonIndex];
			nullObjectButton.Button.image.color = nullObjectButton.ButtonHightlightColor;
			nullObjectButton.Text.color = nullObjectButton.LabelHightlightColor;
			nullObjectButton.HeaderText.color = nullObjectButton.LabelHightlightColor;
			nullObjectButton.Text.text = ButtonTextHighlight;
			this.model.HighlightIndex = buttonIndex;
			this.model.IsHighlight = true;
		}
	}
}
