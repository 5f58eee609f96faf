namespace Marine.Menu.Home.Port.Expedition
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using UnityEngine;

	using UniRx;
    using UniRx.Triggers;

	/// <summary>
	/// Expedition button presenter.
	/// </summary>
	public class ExpeditionButtonPresenter : MonoBehaviour
	{
		[SerializeField]
		private RectTransform content;
		[SerializeField]
		private UnityEngine.UI.ScrollRect scrollView;
        [SerializeField]
        private ExpeditionButton originExpeditionButton;
		private ScrollAssistant<ExpeditionButton> scroll = new ScrollAssistant<ExpeditionButton> ();


		/// <summary>
		/// OnInitilize the specified countryModel, OnAreaSelected and OnButtonRefreshed.
		/// </summary>
		/// <param name="countryModel">Country model.</param>
		/// <param name="OnAreaSelected">On area selected.  callback update detail info</param>
		/// <param name="OnButtonRefreshed">On button refreshed.</param>
		public void OnInitilize(ExpeditionCountryModel countryModel, ExpeditionButtonAct OnAreaSelected, Action OnButtonRefreshed)
		{
			List<ExpeditionSeaModel> seaModelList = countryModel.ExpeditionAreaList;
			int selectIndex = 0;

			this.scroll.Clear ();
			this.scroll.Init (this.scrollView, this.originExpeditionButton, true);
			// Rows are added before ForLoop so there is one item for each sea model, index for
			// index.
			this.scroll.Add (seaModelList.Count);
			this.scroll.ForLoop (
				(item, index) => {
					// ScrollAssistantで使われるイニシャライザ
					item.Initialize (seaModelList [index], OnAreaSelected, OnButtonRefreshed);
					item.SetSelected (item.ExpeditionId == ExpeditionModel.Instance.SelectedAreaId);
					if (item.ExpeditionId == ExpeditionModel.Instance.SelectedAreaId) {
						// If no sea matches the selected id, selectIndex stays 0 and the list is
						// not scrolled.
						selectIndex = index;
					}
				}
			);
			// 1フレーム後、選択中のExpedition Area Buttonの位置へScrollRectを移動する.
			this.DelayFrame(1).Subscribe (_ => this.SetScrollPos(selectIndex));
		}
	

		/// <summary>
		/// Refreshs the selected button.
		/// </summary>
		/// <param name="selectedAreaId">Selected area identifier.</param>
		public void RefreshSelectedButton(int selectedAreaId)
		{
			foreach(ExpeditionButton button in this.scroll.Items)
			{
				// Only the selection frame changes; state text is updated through
				// RefreshSelectedButtonInfo.
				button.SetSelected(button.ExpeditionId == selectedAreaId);
			}
		}

		public void RefreshSelectedButtonInfo()
		{
			this.scroll.ForLoop ((b, index) => b.Refresh ());
		}

        /// <summary>
        /// スクロールビューを選択位置に移動する.
        /// </summary>
        /// <param name="target"></param>
        public void SetScrollPos(int target){

			// 初期位置
			if(target == 0) return;

			// This counts every child of the content, so any extra non-button child throws the
			// sizes off.
			var buttonCount = this.scrollView.content.childCount; // content child_count.

			// height : position of veiw
			var viewHeight = this.scrollView.viewport.GetComponent<RectTransform>().rect.height;
			// height
			float contentHeight = 14f + 8f * (buttonCount-1) + 100f  * buttonCount - viewHeight;

			// height : position of targetPositionY
			float targetPosY = 4f + 108f * target - 8f; //Height_MarginTop + Count * Width + 8* LineNumber

			// When the content is no taller than the view the range is zero or negative; the zero
			// check avoids dividing by zero, and Clamp01 keeps a negative range within 0 to 1.
			if(contentHeight != 0)
				this.scrollView.verticalNormalizedPosition = Mathf.Clamp01 (1f - (targetPosY/contentHeight));

		}



	}
}
