/*
 * Holds the fleet scene's UI references and fills them: the current fleet's number, capability and
 * crew count, area info, button enablement, and the ship icons in each carousel holder. It only
 * draws what it is given; choosing and wrapping fleets is left to the caller. The holder and
 * expedition-image arrays are indexed in parallel by holder position 0 to 2.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Linq;
using System;
using System.Linq;

namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionFleetView : MonoBehaviour
    {
        [SerializeField]
        private Text fleetNumberText;

        [SerializeField]
        private RectTransform fleetCapabilityHolderTr;

        [SerializeField]
        private DesignNumber capabilityNumberPrefab;

        [SerializeField]
        private Text crewCountText;

        [SerializeField]
        private Button swipeAreaButton;

        [SerializeField]
        private Button leftFleetButton;

        [SerializeField]
        private Button rightFleetButton;

        [SerializeField]
        private RectTransform[] shipHolderTrArray;

        [SerializeField]
        private GameObject[] shipAlreadyExpeditionImageArray;

        [SerializeField]
        private Text recommendCapability;

        [SerializeField]
        private Text timer;

        [SerializeField]
        private Button editFleetButton;

        [SerializeField]
        private Button shortcutButton;

        [SerializeField]
        private Button consecutiveExpeditionButton;

        [SerializeField]
        private Button expeditionButton;


        public Button SwipeAreaButton { get { return swipeAreaButton; } }
        public Button LeftFleetButton { get { return leftFleetButton; } }
        public Button RightFleetButton { get { return rightFleetButton; } }

        public RectTransform[] ShipHolderTrArray { get { return shipHolderTrArray; } }
        public GameObject[] ShipAlreadyExpeditionImageArray { get { return shipAlreadyExpeditionImageArray; } }
        public Text Timer { get { return timer; } }

        public Button EditFleetButton { get { return editFleetButton; } }
        public Button ConsecutiveExpeditionButton { get { return consecutiveExpeditionButton; } }
        public Button ShortcutButton { get { return shortcutButton; } }
        public Button ExpeditionButton { get { return expeditionButton; } }

        public void SetFleet(FleetModel model)
        {
            // ==crew==
            var crewLength = 0;
            // Counts crew slots with a non-zero id across all ships; e.g. ships with crew ids [5,
            // 0, 3] and [0, 0, 7] give 3.
            foreach(var ship in model.ShipList)
            {
                foreach(var crewId in ship.CrewIds)
                {
                    if(crewId != 0)
                    {
                        crewLength += 1;
                    }
                }
            }

            fleetNumberText.text = model.Id.ToString();
            crewCountText.text = string.Format("<size=25>配備クルー人数：</size>{0}人", crewLength);
            // Old number objects are destroyed before a new one is created, so repeated calls
            // leave a single capability display.
            fleetCapabilityHolderTr.gameObject.Children().Destroy();
            var capability = Instantiate(capabilityNumberPrefab, fleetCapabilityHolderTr, false);
            capability.Align = TextAnchor.UpperRight;
            capability.SetNo(model.TotalCapability);
        }

        // ==推奨能力値==
        public void ShowRecommendedInfo(int recommendedCapability)
        {
            this.recommendCapability.text = string.Format("{0}", recommendedCapability);
        }

        // ==遠征時間==
        public void ShowExpeditionTime(long expeditionSeconds)
        {
            // TimeSpan.ToString gives hh:mm:ss and adds a day part past 24 hours; e.g. 5400
            // seconds shows 01:30:00 and 93600 shows 1.02:00:00.
            var timeSpan = TimeSpan.FromSeconds(expeditionSeconds);

            this.timer.text = timeSpan.ToString();
        }

        public void SetExpeditionButtonsEnabled(bool enabled)
        {
            // Both buttons need a CommonButton component; the shortcut button is left as it is.
            this.expeditionButton.GetComponent<CommonButton>().Enable = enabled;
            this.consecutiveExpeditionButton.GetComponent<CommonButton>().Enable = enabled;
        }

        public void SetFleetToHolder(int index, FleetModel model, ShipIconMiddle prefab)
        {
            // ShipHolder取得
            var holder = shipHolderTrArray[index];

            // すでにあるShipModelを破棄は一つずつやる
            holder.gameObject.Children().Where(x => x.GetComponent<IconMiddleBase>()).Destroy();

            // モデルにあるShipModelを作り直す
            foreach(var shipModel in model.ShipList)
            {
                // One icon per ship, in ship list order, with the detail button off and the belong
                // area hidden.
                var shipIcon = Instantiate(prefab, holder, false);
                shipIcon.Init(shipModel, IconMiddleBase.DetailButtonMode.None);
                shipIcon.SetActiveBelongArea(false);
            }

            // 遠征表示アイコンの切り替え
            ShipAlreadyExpeditionImageArray[index].SetActive(model.Expedition.IsExpedition);
            // Moving it to the end of its sibling order makes Unity UI draw it above siblings
            // before it, such as newly added icons when it shares their parent.
            ShipAlreadyExpeditionImageArray[index].transform.SetAsLastSibling();
        }
    }
}
