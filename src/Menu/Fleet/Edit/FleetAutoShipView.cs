/*
 * Holds the references of the automatic ship screen and formats its text. The presenter builds
 * icons under the exposed transforms and hands ship data to the crew, parts and parameter
 * sub-presenters. It uses the setters here for the ship name, the ship's fleet membership and the
 * capability line with its signed difference.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet.Edit
{
    /// <summary>
    /// 自動編成艦Viewのクラス
    /// </summary>
    public class FleetAutoShipView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform shipBase;

        [SerializeField]
        private RectTransform crewBase;

        [SerializeField]
        private RectTransform partsBase;

        [SerializeField]
        private RectTransform graphBase;

        [SerializeField]
        private Button okButton;

        /// <summary>
        /// Sub-presenters that build and fill the crew and parts slots; the presenter calls
        /// CreateCrew and CreateParts on them before it calls SetData.
        /// </summary>
        [SerializeField]
        private CrewDetailInfoPresenter crewDetailInfo;

        [SerializeField]
        private PartsDetailInfoPresenter partsDetailInfo;

        /// <summary>艦能力表示クラス</summary>
        [SerializeField]
        private BasicHighLowParametersPresenter parameter;

        /// <summary>艦名</summary>
        [SerializeField]
        private Text shipName;

        /// <summary>所属艦隊名</summary>
        [SerializeField]
        private Text fleetName;

        /// <summary>編成番号</summary>
        [SerializeField]
        private Text slotName;

        /// <summary>艦船戦力</summary>
        [SerializeField]
        private Text capability;

        /// <summary>補正戦力値</summary>
        [SerializeField]
        private Text extra;

        public RectTransform ShipBase { get { return shipBase; } }
        public RectTransform CrewBase { get { return crewBase; } }
        public RectTransform PartsBase { get { return partsBase; } }
        public RectTransform GraphBase { get { return graphBase; } }

        public Button OkButton { get { return okButton; } }
        public CrewDetailInfoPresenter CrewDetailInfo { get { return crewDetailInfo; } }
        public PartsDetailInfoPresenter PartsDetailInfo { get { return partsDetailInfo; } }
        public BasicHighLowParametersPresenter Parameter { get { return parameter; } }

        public void SetShipName(ShipModel model)
        {
            shipName.text = model.Name;
        }

        public void SetBelongsInfo(ShipModel model)
        {
            // A ship in no fleet (FleetId 0) shows '-' as its fleet name; the slot text comes from
            // GetBelongFleetNumber in every case.
            fleetName.text = (model.FleetId == 0) ? "-" : model.GetBelongFleetName();
            slotName.text = model.GetBelongFleetNumber();
        }

        public void SetFleetCapability(int power, int diff)
        {
            capability.text = $"{power}";

            // Positive values get '+' and negative ones keep their own minus sign: 250 gives
            // '(+250)' in HighColorOnPaper, -80 gives '(-80)' in LowColor, and 0 gives '(0)' in
            // BrownColor.
            string plus = diff > 0 ? "+" : string.Empty;
            extra.text = $"({plus}{diff})";

            if (diff > 0)
            {
                extra.color = MenuConfig.HighColorOnPaper;
            }
            else if (diff == 0)
            {
                extra.color = MenuConfig.BrownColor;
            }
            else
            {
                extra.color = MenuConfig.LowColor;
            }
        }
    }
}
