/*
 * Shows fleet limits in the technology lab popup, including a VIP marker, slot icons with lock
 * overlays, and the evolution and overlimit locks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class TechnologyLabInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Image vipIconImage = null;
        [SerializeField] private Text fleetCountLimitText = null;
        [SerializeField] private Image[] fleetSetLimitIconArray = null;
        [SerializeField] private Image[] fleetSetLimitLockIconArray = null;
        [SerializeField] private RectTransform fleetEvolutionLockTr = null;
        [SerializeField] private RectTransform fleetOverLimitLockTr = null;

        public Text FleetCountLimitText
        {
            get { return fleetCountLimitText; }
        }

        
        public void SetVipIconEnable()
        {
            vipIconImage.enabled = HomePortModel.Instance.IsVipFleetLimitup;
        }


        /// <summary>
        /// Unlocks slots from index 0 up to fleetSetCount minus 1 by hiding each lock icon and
        /// tinting the slot white. Slots above the count are left as they are and are never
        /// relocked here. A count of zero or less changes nothing. A count past either array's
        /// length throws IndexOutOfRangeException.
        /// </summary>
        public void UnlockFleetSetLockIcons(int fleetSetCount)
        {
            for (int i = 0; i < fleetSetCount; i++)
            {
                fleetSetLimitLockIconArray[i].enabled = false;
                fleetSetLimitIconArray[i].color = Color.white;
            }
        }


        /// <summary>
        /// Each lock overlay stays active while its feature is still locked.
        /// </summary>
        public void UnlockLimitOverAndEvolution(bool isLimitOverUnlocked, bool isEvolutionUnlocked)
        {
            fleetEvolutionLockTr.gameObject.SetActive(!isEvolutionUnlocked);
            fleetOverLimitLockTr.gameObject.SetActive(!isLimitOverUnlocked);
        }
    }
}
