/*
 * Fills the news panel view from a model and runs openWebView each time the panel button's click
 * stream fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu
{
	public class NewsPanelPresenter : MonoBehaviour
	{
		[SerializeField] private NewsPanelView view;

		public void Init(NewsModel model, Action openWebView)
		{
			view.SetData(model);
			view.PanelButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
			{
				openWebView();
			});
		}
	}
}
