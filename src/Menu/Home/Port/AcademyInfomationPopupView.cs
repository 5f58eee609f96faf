/*
 * Holds the academy popup's extra widgets: a VIP marker, a crew count label, and parallel arrays
 * of assignment icons and their lock overlays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class AcademyInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Image vipIconImage;
        [SerializeField] private Image[] crewAssignIcons;
        [SerializeField] private Image[] crewAssignCountLockIcons;
        [SerializeField] private Text crewCountLimitText;
        public Text CrewCountLimitText { get { return crewCountLimitText; } }

        public void SetVipIconEnable()
        {
            vipIconImage.enabled = HomePortModel.Instance.IsVipCrewLimitup;
        }

        public void UnlockCrewAssignLockIcons(int crewAssignCount)
        {
            // The first crewAssignCount slots are unlocked, e.g. 2 unlocks indices 0 and 1. The
            // count must not exceed either array's length. Slots past the count are left as they
            // are, not relocked.
            for (var i = 0; i < crewAssignCount; i++)
            {
                crewAssignCountLockIcons[i].enabled = false;
                crewAssignIcons[i].color = UnityEngine.Color.white;
            }
        }
    }
}
