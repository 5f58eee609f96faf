/*
 * Holds the serialized buttons of the fleet top menu and exposes them read-only to the presenter.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Marine.Menu.Fleet.Top
{
    public class FleetTopView : MonoBehaviour
    {
        /// <summary>
        /// These are the plain navigation buttons that the presenter wires in OnLoadCompleted.
        /// </summary>
        [SerializeField] Button fleetEditButton;
        [SerializeField] Button shipEditButton;
        [SerializeField] Button fleetListButton;
        [SerializeField] Button crewListButton;
        [SerializeField] Button partsListButton;
        [SerializeField] Button fleetSellButton;
        [SerializeField] Button crewSellButton;
        [SerializeField] Button partsSellButton;

        /// <summary>
        /// Each Data entry pairs a button with the lock overlay the presenter toggles for it.
        /// </summary>
        [SerializeField] Data recruit;
        [SerializeField] Data shipLevelUp;
        [SerializeField] Data shipOverLimit;
        [SerializeField] Data shipEvolution;
        [SerializeField] Data shipSkill;

        /// <summary>
        /// Dock entries pair a button with the icon that OnInitialize shows when the factory
        /// reports completion.
        /// </summary>
        [SerializeField] ButtonData toShipDockButton;
        [SerializeField] ButtonData toPartsDockButton;

        /// <summary>
        /// Data and ButtonData are structs, so these getters return copies. Their fields are
        /// references, so changes made through a copy still reach the same scene objects, but
        /// reassigning a field on the copy does not change this view.
        /// </summary>
        public Data Recruit
        {
            get { return this.recruit; }
        }

        public Data ShipLevelUp
        {
            get { return this.shipLevelUp; }
        }

        public Data ShipOverLimit
        {
            get { return this.shipOverLimit; }
        }

        public Data ShipEvolution
        {
            get { return this.shipEvolution; }
        }

        public Data ShipSkill
        {
            get { return this.shipSkill; }
        }

        public Button FleetEditButton
        {
            get { return this.fleetEditButton; }
        }

        public Button ShipEditButton
        {
            get { return this.shipEditButton; }
        }

        public Button FleetListButton
        {
            get { return this.fleetListButton; }
        }

        public Button CrewListButton
        {
            get { return this.crewListButton; }
        }
        public Button PartsListButton
        {
            get { return this.partsListButton; }
        }

        public Button FleetSellButton
        {
            get { return this.fleetSellButton; }
        }

        public Button CrewSellButton
        {
            get { return this.crewSellButton; }
        }
        public Button PartsSellButton
        {
            get { return this.partsSellButton; }
        }

        public ButtonData ToShipDockButton
        {
            get { return this.toShipDockButton; }
        }

        public ButtonData ToPartsDockButton
        {
            get { return this.toPartsDockButton; }
        }

        /// <summary>
        /// Serializable so that Unity shows and saves the pair in the inspector as part of this
        /// component.
        /// </summary>
        [Serializable]
        public struct Data
        {
            public GameObject lockImage;
            public Button button;
        }

        [Serializable]
        public struct ButtonData
        {
            public Button Button;
            public Image Icon;
        }
    }
}
