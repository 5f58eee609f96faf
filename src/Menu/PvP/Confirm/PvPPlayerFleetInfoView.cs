/*
 * Holds the player fleet panel's widgets and shows the player name, fleet name, flagship skill and
 * dispatching icon; the anchors are exposed for the presenter to parent spawned objects to.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP.Confirm
{
    public class PvPPlayerFleetInfoView : MonoBehaviour
    {
        [SerializeField]
        private RectTransform shipGroupBase;
        [SerializeField]
        private RectTransform formationBase;
        [SerializeField]
        private RectTransform capabilityBase;
        [SerializeField]
        private Text fleetName;
        [SerializeField]
        private Text accountName;
        [SerializeField]
        private Text flagShipSkillName;
        [SerializeField]
        private Image frame;
        [SerializeField]
        private Image dispatchingIcon;

        public RectTransform ShipGroupBase
        {
            get
            {
                return shipGroupBase;
            }
        }

        public RectTransform FormationBase
        {
            get
            {
                return formationBase;
            }
        }

        public RectTransform CapabilityBase
        {
            get
            {
                return capabilityBase;
            }
        }

        public void SetView(bool isEnemy)
        {
            // An enemy name uses MenuConfig.LowColor and the player's own name uses HighColor.
            accountName.color = isEnemy ? MenuConfig.LowColor : MenuConfig.HighColor;
        }

        public void SetPlayerName(string str)
        {
            accountName.text = str;
        }

        public void SetFlagShipSkill(string str)
        {
            flagShipSkillName.text = str;
        }

        public void SetFleetName(string str)
        {
            //艦隊名が無い場合は非表示
            var isEnable = str != string.Empty;
            fleetName.gameObject.SetActive(isEnable);
            fleetName.text = str;
        }

        public void SetDispatchingImage(bool isDispatching)
        {
            // Only the Image component is toggled, so the icon's GameObject stays active either
            // way.
            dispatchingIcon.enabled = isDispatching;
        }
    }
}
