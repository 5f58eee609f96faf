/*
 * Wires the footer's next and movie buttons to caller-supplied handlers and keeps their state in
 * step with the selected tree entry. On each country change it drops the previous country's
 * subscription and subscribes to the new country's model, so only one country drives the footer at
 * a time.
 */
using System;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Tree
{
	public class TreeFooterPresenter : MonoBehaviour
	{
		[SerializeField]
		private TreeFooterView view;
		[SerializeField]
		private TreeContents contents;

		private TreeCountryModel currentCountryModel;
		private IDisposable disposable;

		public void OnInitialize(SelectStageDelegate selectStageEvent, SelectMovieDelegate selectMovieEvent)
		{
			view.NextButton.OnClickAsObservable().Subscribe(_ => selectStageEvent());
			view.MovieButton.OnClickAsObservable().Subscribe(_ => selectMovieEvent());

			SingletonClass<TreeModel>.Instance.OnChangedModelAsObservable.Subscribe(countryModel => OnChangeCountry(countryModel))
				.AddTo(this);
		}

		private void OnChangeCountry(TreeCountryModel countryModel)
		{
			// Disposing first stops the old country's updates from overwriting the new country's
			// button state.
			if(disposable != null)
				disposable.Dispose();
			
			disposable = countryModel.OnChangedModelAsObservable.Subscribe(partsModel =>
			{
				view.NextButton.Enable = (partsModel.State != TreeState.Locked);
				// The movie button shows only for an unlocked entry that has a scenario which has
				// already been read.
				var isCleared	= partsModel.HasScenario
									&& partsModel.IsAlreadyRead
									&& partsModel.State != TreeState.Locked
									;
				SetMovieButton(isCleared);
			})
				.AddTo(this);

		}

		public void SetMovieButton(bool b)
		{
			view.MovieButton.gameObject.SetActive(b);
		}
	}
}
