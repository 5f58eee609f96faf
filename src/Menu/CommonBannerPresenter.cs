using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Marine.Menu {
	/// <summary>
	/// Banner carousel on a CommonBannerView: back and forward step through the banners, and
	/// tapping the banner runs its transition. With no banner the carousel hides itself.
	/// </summary>
	public class CommonBannerPresenter : MonoBehaviour {
		[SerializeField] private CommonBannerView view;

		private List<BannerModel> models;
		private int currentIndex = 0;

		public void Init(List<BannerModel> models) {
			this.models = models;
			if (models == null || models.Count == 0) {
				gameObject.SetActive(false);
				return;
			}

			currentIndex = 0;
			// Sprites arrive one by one from the banner server; each arrival redraws.
			foreach (var model in models) {
				model.LoadSprite(_ => Refresh());
			}
			view.SetDots(currentIndex, models.Count);
			Refresh();

			bool isSingle = models.Count == 1;
			view.BackButton.gameObject.SetActive(!isSingle);
			view.ForwardButton.gameObject.SetActive(!isSingle);
			view.BackButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => Move(-1)).AddTo(this);
			view.ForwardButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => Move(1)).AddTo(this);
			view.BannerButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				this.models[currentIndex].ExecuteBanner(() => { }, () => { });
			}).AddTo(this);
		}

		private void Move(int step) {
			currentIndex = (currentIndex + step + models.Count) % models.Count;
			Refresh();
		}

		private void Refresh() {
			if (models.Count > 1) {
				view.SetImage(models, currentIndex);
			}
			else {
				view.SetUniqueImage(models, currentIndex);
			}
			view.RefreshDots(currentIndex);
		}
	}
}
