/*
 * Exposes the close button and the two anchors under which the presenter instantiates the reward
 * icon and the five condition rows; it has no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Popup
{
    /// <summary>
    /// 戦闘報酬の評価条件を表示するためのPopup
    /// </summary>
    public class RewardEvaluationView : MonoBehaviour
    {
        [SerializeField] private Button closeButton = null;
        [SerializeField] private RectTransform rewardBase = null;
        [SerializeField] private RectTransform rewardConditionBase = null;

        public Button CloseButton { get { return closeButton; } }
        public RectTransform RewardBase { get { return rewardBase; } }
        public RectTransform RewardContditionBase { get { return rewardConditionBase; } }
    }
}
