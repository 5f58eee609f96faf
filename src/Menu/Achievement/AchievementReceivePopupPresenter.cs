/*
 * Sets up the reward popup for either a single mission's reward or a bulk claim. Each overload
 * fills the view through the matching SetData, wires the close button to the caller's closeEvent
 * and calls SetBackButtonDisable(true).
 */
namespace Marine.Menu.Achievement
{
    using System.Collections.Generic;
    using UnityEngine;
    using UniRx;

    public class AchievementReceivePopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private AchievementReceivePopupView view = null;

        public void Init(MissionModel model, ItemModel reward, System.Action closeEvent)
        {
            this.view.SetData(model, reward);

            this.view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    // closeEvent may be null, in which case clicking close runs no callback.
                    closeEvent?.Invoke();
                });

            this.SetBackButtonDisable(true);
        }

        public void Init(List<ItemModel> models, System.Action closeEvent)
        {
            this.view.SetData(models);

            this.view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ =>
                {
                    closeEvent?.Invoke();
                });

            this.SetBackButtonDisable(true);
        }
    }
}
