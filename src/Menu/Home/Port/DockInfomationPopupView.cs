/*
 * Holds the dock popup's widgets: two limit labels and parallel arrays of production icons and
 * lock overlays that get a crane sprite when unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class DockInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Image vipIconImage;
        [SerializeField] private Text fleetLvLimitText;
        [SerializeField] private Text fleetCountLimitText;
        [SerializeField] private Image[] shipProductionIcons;
        [SerializeField] private Image[] shipProductionLockIcons;
        [SerializeField] private Sprite craneIconSprite;

        public Text FleetLvLimitText { get { return fleetLvLimitText; } }
        public Text FleetCountLimitText { get { return fleetCountLimitText; } }
        /// <summary>
        /// Exposes the lock overlays directly, besides the unlock method below.
        /// </summary>
        public Image[] ShipProductionLockIcons { get { return shipProductionLockIcons; } }

        public void SetVipIconEnable()
        {
            vipIconImage.enabled = HomePortModel.Instance.IsVipShipLimitup;
        }

        public void UnlockShipProductionLockIcons(int shipProductionCount)
        {
            // shipProductionCount must not exceed either array's length. Lines above the count are
            // not relocked.
            for (var i = 0; i < shipProductionCount; i++)
            {
                shipProductionLockIcons[i].enabled = false;
                shipProductionIcons[i].sprite = craneIconSprite;
            }
        }
    }
}
