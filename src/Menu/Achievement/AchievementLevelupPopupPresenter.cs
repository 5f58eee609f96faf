/*
 * Sets up the level-up result popup from the shared AchievementModel's LevelupInfo. When there is
 * no level-up to show, it calls closeEvent straight away without binding the view.
 */
using UnityEngine;
using UniRx;
using System;
using VELBEVEX;

namespace Marine.Menu.Achievement {
	public class AchievementLevelupPopupPresenter : PopupPresenterBase {

		[SerializeField]
		private AchievementLevelupPopupView view;

		public void Init(Action closeEvent) {
			var model = SingletonClass<AchievementModel>.Instance.LevelupInfo;
			if(model == null || model.IsOpenPopup == false) {
				if(closeEvent != null) {
					closeEvent();
				}
				return;
			}

			view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => {
				if(closeEvent != null) {
					closeEvent();
				}
			});

			view.SetData(model);
		}
	}
}
