/*
 * Opens the PvP reward popup, fills it with the ranking point and one icon per reward, and closes
 * it on the close button before invoking the caller's callback.
 */
using UnityEngine;
using UniRx;

namespace Marine.Menu.Popup
{
    public class PvPRewardPopupPresenter : PopupPresenterBase
    {
        [SerializeField]
        private PvPRewardPopupView view;
        [SerializeField]
        private ItemIcon itemPrefab;

        public static void Create(PvPRewardPopupPresenter prefab, Marine.Menu.PvP.PvPModelManager.RewardModel model, System.Action onClick)
        {
            var popup = Instantiate(prefab);

            popup.Init(model);

            var window = PopupWindowManager.Open(popup, () =>
            {
                Destroy(popup.gameObject);
                popup = null;
            });

            popup.view.CloseButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ =>
            {
                window.Close();
                // onClick is called without a null check, so callers must always pass a delegate.
                onClick();
            });
        }

        public void Init(Marine.Menu.PvP.PvPModelManager.RewardModel model)
        {
            view.SetPoint(model.RankingPoint);

            for (var i = 0; i < model.RewardList.Length; i++)
            {
                // Each reward gets a fresh icon parented under ItemArea with local layout kept;
                // icons are not reused across calls.
                var item = Instantiate(itemPrefab, view.ItemArea, false);
                item.Init(model.RewardList[i], true);
                item.SetQuantity(model.RewardList[i].Quantity);
            }
        }
    }
}
