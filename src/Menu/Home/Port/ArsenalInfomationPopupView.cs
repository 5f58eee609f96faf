/*
 * Holds the arsenal popup's widgets. It keeps two independent icon/lock pairs, one for parts slots
 * and one for production lines; the latter get a crane sprite once unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class ArsenalInfomationPopupView : FacilityInfomationPopupViewBase
    {
        [SerializeField] private Image vipIconImage;
        [SerializeField] private Text partsCountLimitText;
        [SerializeField] private Image[] partsAssignIcons;
        [SerializeField] private Image[] partsAssignCountLockIcons;
        [SerializeField] private Image[] partsFactoryIcons;
        [SerializeField] private Image[] partsFactoryCountLockIcons;
        [SerializeField] private Sprite craneSprite;

        public Text PartsCountLimitText { get { return partsCountLimitText; } }

        public void SetVipIconEnable()
        {
            vipIconImage.enabled = HomePortModel.Instance.IsVipPartsLimitup;
        }

        public void UnlockPartsSlotLockIcons(int partsSlotCount)
        {
            // Each array is indexed up to partsSlotCount, so the count must not exceed the length
            // of either array. Slots at higher indices keep their current lock state.
            for (var i = 0; i < partsSlotCount; i++)
            {
                partsAssignCountLockIcons[i].enabled = false;
                partsAssignIcons[i].color = UnityEngine.Color.white;
            }
        }

        public void UnlockPartsProductionLockIcons(int partsProductionCount)
        {
            // Here unlocking swaps the sprite to the crane, not the colour as in the slot loop. A
            // count of 3 hides the first three locks and shows three cranes.
            for (var i = 0; i < partsProductionCount; i++)
            {
                partsFactoryCountLockIcons[i].enabled = false;
                partsFactoryIcons[i].sprite = craneSprite;
            }
        }
    }
}
