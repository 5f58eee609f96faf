/*
 * Symbol popup view adding nothing to FacilityInfomationPopupViewBase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port
{
    public class SymbolInfomationPopupView : FacilityInfomationPopupViewBase
    {
    }
}
