/*
 * Unity view for the material selection screen: it exposes the buttons, texts and scroll to the
 * presenter and shows the target ship's name and stars. It also animates the overlimit gauge
 * toward a new experience total. The gauge position persists between calls in currGauge, so each
 * update animates from where the previous one stopped.
 */
using System;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance
{
	public class EnhanceSelectMaterialView : MonoBehaviour
	{
		[Serializable]
		public struct Overlimit
		{
			public Slider Gauge;
			public Text nextExp;
			public Text selectNum;
			public Text upCount;
		}

		[SerializeField] Button resetButton;
		[SerializeField] Button okButton;
		[SerializeField] Text selectionTarget;
		[SerializeField] Text selectNum;
		[SerializeField] ScrollRect scroll;
		[SerializeField] Image[] stars;
		[SerializeField] Text title;
		[SerializeField] Overlimit overlimit;
		[SerializeField] GameObject noneText;
		[SerializeField] float gaugeSpeed;
		[SerializeField] SortButtonStatus sortStatus;

		IDisposable gaugeAnimeDispose;
		/// <summary>
		/// The int.MaxValue value means not yet shown. The first SetOverlimitStatus call seeds it
		/// from the model instead of animating up from an arbitrary point.
		/// </summary>
		int currGauge = int.MaxValue;

		public SortButtonStatus SortStatus { get { return sortStatus; } }
		public Button ResetButton { get { return resetButton; } }
		public Button OkButton { get { return okButton; } }
		public Text SelectionTarget { get { return selectionTarget; } }
		public Text SelectNum { get { return selectNum; } }
		public ScrollRect Scroll { get { return scroll; } }

		public void SetShipStatus(ShipModel model)
		{
			selectionTarget.text = $"{model.CategoryName} {model.Name}";
			SetStar(model.Rarity);
		}

		public void SetOverlimitStatus(int num, int max, EnhanceOverLimitModelBase model)
		{
			overlimit.nextExp.text = model.NextExp.ToString();
			overlimit.selectNum.text = $"{num}/{max}";

			if (currGauge == int.MaxValue) { currGauge = model.OverlimitExp; }
			// The step per frame scales with the experience the model needs, so a full gauge takes
			// a similar number of frames at any size.
			var add = (int)(gaugeSpeed * (model.NeedExp / 60));
			var target = (model.OverlimitExp + model.GetExp);

			// Disposes any running animation so that only one updates the gauge. Disposal skips
			// that animation's completion handler, so currGauge keeps its mid-way value and the
			// new animation continues from there.
			if (gaugeAnimeDispose != null)
			{
				gaugeAnimeDispose.Dispose();
				gaugeAnimeDispose = null;
			}

			var nextOverlimit = 0;
			// Moves one step per frame until the gap is no larger than one step, then the
			// completion handler snaps to the target, so the gauge never passes it. If add is 0,
			// the gauge snaps to the target at once.
			gaugeAnimeDispose = Observable.EveryUpdate()
				.TakeWhile(x => add > 0 && Math.Abs(target - currGauge) > add)
				.Subscribe(_ =>
				{
					// Example: from 100 toward 250 with a step of 40, the gauge moves to 140, 180
					// and 220. At that point the gap of 30 is no larger than 40, and completion
					// sets it to 250.
					currGauge += (currGauge < target ? add : -add);
					overlimit.Gauge.value = model.CalcOverlimitGauge(currGauge, out nextOverlimit);
					overlimit.upCount.text = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.OverlimitUpCount), nextOverlimit - model.OverLimit);
				}, () =>
				{
					currGauge = target;
					overlimit.Gauge.value = model.CalcOverlimitGauge(currGauge, out nextOverlimit);
					overlimit.upCount.text = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.OverlimitUpCount), nextOverlimit - model.OverLimit);
					gaugeAnimeDispose = null;
				}).AddTo(this);

		}

		/// <summary>
		/// Shows the first num stars. A num at or above the star count shows all of them, and zero
		/// or less shows none.
		/// </summary>
		public void SetStar(int num)
		{
			for (var i = 0; i < stars.Length; i++)
			{
				stars[i].gameObject.SetActive(i < num);
			}
		}

		public void SetTitle(string text)
		{
			title.text = text;
		}

		public void SetNoneText(bool isNone)
		{
			noneText.SetActive(isNone);
		}
	}
}
