/*
 * Create instantiates and opens the popup; its close button closes the window, and the window's
 * close callback destroys it. Init fills five condition rows from localized quota labels and the
 * matching flags. It then adds one reward icon, marked complete only when every condition is met.
 * OnDestroy walks the stored rows when the popup is destroyed.
 */
using System;
using System.Linq;
using VELBEVEX.Text;
using UniRx;
using UnityEngine;

namespace Marine.Menu.Sally.Popup
{
    /// <summary>
    /// 戦闘報酬の評価条件を表示するためのPopup
    /// </summary>
    public class RewardEvaluationPresenter : PopupPresenterBase
    {
        [SerializeField] private RewardEvaluationView view = null;
        [SerializeField] private RewardEvaluationListItem conditionPrefab = null;
        [SerializeField] private RewardItemIcon itemPrefab = null;
        /// <summary>
        /// Sized for exactly five rows, matching the loop in Init.
        /// </summary>
        private RewardEvaluationListItem[] rewardConditionList =
            new RewardEvaluationListItem[5];

        public RewardEvaluationPresenter()
        {
        }

        public static void Create(RewardEvaluationPresenter prefab, RewardModel model, bool[] isQuotas)
        {
            var popup = UnityEngine.Object.Instantiate(prefab);
            popup.Init(model, isQuotas);

            var window = PopupWindowManager.Open(popup, () =>
            {
                UnityEngine.Object.Destroy(popup.gameObject);
                popup = null;
            });

            popup.SetCloseObserver(
                () => { window.Close(); }
            );
        }

        public void Init(RewardModel model, bool[] isQuotas)
        {
            string[] text = new[]
            {
                TextManager.Get(VELBEVEX.Text.Battle.Quota1),
                TextManager.Get(VELBEVEX.Text.Battle.Quota2),
                TextManager.Get(VELBEVEX.Text.Battle.Quota3),
                TextManager.Get(VELBEVEX.Text.Battle.Quota4),
                TextManager.Get(VELBEVEX.Text.Battle.Quota5)
            };

            // isQuotas must hold at least five entries; a shorter array throws
            // IndexOutOfRangeException at the first missing index.
            for (var i = 0; i < 5; i++)
            {
                var item = UnityEngine.Object.Instantiate(conditionPrefab, view.RewardContditionBase, false);
                item.SetLabel(text[i]);
                item.SetDone(isQuotas[i]);
                rewardConditionList[i] = item;
            }

            // Counts true entries over the whole array, so the complete image appears only when
            // that count is exactly five; four met out of five leaves it off.
            var doneCount = isQuotas.Count(isDone => isDone);
            var isFill = doneCount == 5;

            var rewardItem = UnityEngine.Object.Instantiate(itemPrefab, view.RewardBase, false);
            rewardItem.Init(model, true);
            rewardItem.SetQuantity(model.Quantity);
            rewardItem.SetCompleteImage(isFill);
        }

        public void SetCloseObserver(Action onClick)
        {
            view.CloseButton.OnClickAsObservableWithTime(0.5f)
                .Subscribe(_ => { onClick(); });
        }

        /// <summary>
        /// Iterates the five slots stored by Init and passes each one to Destroy.
        /// </summary>
        private void OnDestroy()
        {
            foreach (var obj in rewardConditionList)
            {
                UnityEngine.Object.Destroy(obj);
            }
        }
    }
}
