/*
 * Fills the expansion-complete popup. It sets the title with the facility name, then loads a
 * scroll list whose first row shows the level-up and whose later rows each show one released
 * content. The last row's separator line is removed, and the close button calls closeEvent through
 * the 0.5-second click helper.
 */
namespace Marine.Menu.Home.Port.Expansion.Popup
{
	using System;
	using System.Collections.Generic;

	using UniRx;
	using UnityEngine;

	public class CompleteExpansionPresenter : PopupPresenterBase 
	{
		[SerializeField]
		CompleteExpansionView view = null;
		[SerializeField]
		ExpansionParameterPresenter expansionParameterPrefab = null;

		private ScrollAssistant<ExpansionParameterPresenter> scroll = new ScrollAssistant<ExpansionParameterPresenter> ();

		/// <summary>
		/// Initialize the specified model, releasedContentList and closeEvent.
		/// </summary>
		/// <param name="model">Model.</param>
		/// <param name="releasedContentList">Released content list.</param>
		/// <param name="closeEvent">Close event.</param>
		public void Initialize(
			FacilityModel model,
			List<FacilityModel.ReleaseContent> releasedContentList,
			Action closeEvent
		)
		{
			this.view.SetTitle (model.Name);

			this.scroll.Clear ();
			this.scroll.Init (view.ScrollView, expansionParameterPrefab, true);
			// The row count is one more than the list count. With 3 released contents, rows 0–3
			// load: row 0 is the level-up, rows 1–3 map to list indices 0–2, and row 3 drops its
			// line.
			this.scroll.Load (
				releasedContentList.Count + 1, 
				(item, index) =>
				{
					if(index == 0)// title
					{
						item.SetupLvUp(model, true);
					}
					else// parameterの時
					{
						var param = releasedContentList [index - 1];
						item.SetupReleaseContent (param, true);
						// 末尾の時ラインをなくす.
						if (index == releasedContentList.Count) {
							item.DisableLine ();
						}
					}
				});
			this.view.CloseButton.OnClickAsObservableWithTime (0.5f).Subscribe (_ => closeEvent ());
		}
	}
}
