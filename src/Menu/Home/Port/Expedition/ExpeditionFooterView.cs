/*
 * Holds the footer's three state groups and four buttons, and exposes the buttons read-only so the
 * presenter can subscribe to them. SetFooterState shows exactly one group for each of the three
 * known expedition states. Only the Expeditable state also recomputes the fleet button's Enable
 * flag, from the selected group in the ExpeditionModel singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using DG.Tweening;
using VELBEVEX;
using VELBEVEX.Text;

namespace Marine.Menu.Home.Port.Expedition
{
    // フッター部分の表示
    public class ExpeditionFooterView : MonoBehaviour
    {
        // フッター情報
        [SerializeField]
        private RectTransform noExpeditionGroup;

        [SerializeField]
        private RectTransform expeditingGroup;

        [SerializeField]
        private RectTransform finishGroup;

        /// <summary>
        /// 艦隊選択ボタン
        /// </summary>
        [SerializeField]
        private CommonButton selectFleetButton;

        /// <summary>
        /// ショートカットボタン
        /// </summary>
        [SerializeField]
        private Button shortcutButton;

        /// <summary>
        /// 帰還ボタン
        /// </summary>
        [SerializeField]
        private Button giveupButton;

        /// <summary>
        /// 報告ボタン
        /// </summary>
        [SerializeField]
        private Button reportButton;

        /// <summary>
        /// 艦隊選択ボタン
        /// </summary>
        public CommonButton SelectFleetButton
        {
            get{ return selectFleetButton; }
        }

        /// <summary>
        /// ショートカットボタン
        /// </summary>
        public Button ShortcutButton
        {
            get { return shortcutButton; }
        }

        /// <summary>
        /// 帰還ボタン
        /// </summary>
        public Button GiveupButton
        {
            get { return giveupButton; }
        }

        /// <summary>
        /// 報告ボタン
        /// </summary>
        public Button ReportButton
        {
            get { return reportButton; }
        }

        /// <summary>
        /// Each case activates one group and deactivates the other two. A state value outside these
        /// three cases leaves all groups as they were.
        /// </summary>
        public void SetFooterState(ExpeditionState expeditionState)
        {
            switch (expeditionState)
            {
                case ExpeditionState.Expeditable:
                    noExpeditionGroup.gameObject.SetActive(true);
                    expeditingGroup.gameObject.SetActive(false);
                    finishGroup.gameObject.SetActive(false);

                    // The fleet button is disabled once the selected group has reached its fleet
                    // limit. The presenter reads this flag on each click to choose between
                    // navigating and showing a warning.
                    selectFleetButton.Enable = !(SingletonClass<ExpeditionModel>.Instance.GetSelectedGroupModel().IsMaxFleetExpedtion);
                    break;
                case ExpeditionState.Expediting:
                    noExpeditionGroup.gameObject.SetActive(false);
                    expeditingGroup.gameObject.SetActive(true);
                    finishGroup.gameObject.SetActive(false);
                    break;
                case ExpeditionState.Finished:
                    noExpeditionGroup.gameObject.SetActive(false);
                    expeditingGroup.gameObject.SetActive(false);
                    finishGroup.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
