/*
 * Builds the scrolling row of hireable crew icons and keeps one of them focused. Each icon's tap
 * handler unfocuses every icon, focuses itself and reports the crew's master id and slot id
 * through the caller's callback. When the loader sets up index 0, that icon gets the same focus
 * and report, so a selection exists without a tap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Employment
{
    public class EmploymentButtonPresenter : MonoBehaviour
    {
        [SerializeField]
        CrewIconMiddle crewButtonPrefab;

        [SerializeField]
        ScrollRect scrollView;

        ScrollAssistant<CrewIconMiddle> scroll = new ScrollAssistant<CrewIconMiddle>();

        public void CreateCrewButtons(List<EmployableCrewModel> employableCrewModelList, System.Action<int, int> SelectCrew)
        {
            // Old icons are cleared first, so a reload or refresh leaves no stale buttons; with an
            // empty list nothing else happens.
            ClearButtons();
            if (employableCrewModelList.Count > 0)
            {
                scroll.Init(scrollView, crewButtonPrefab, true);

                scroll.Load(employableCrewModelList.Count, (item, index) =>
                {
                    EmployableCrewModel model = employableCrewModelList[index];
                    item.Init(new CrewModel(model), IconMiddleBase.DetailButtonMode.LongPress);

                    item.SetObserver(() =>
                    {
                        SetAllButtonUnFocused();
                        item.SetFocus(true);
                        SelectCrew(model.MasterId, model.SlotId);
                    });

                    // Only index 0 selects itself here; the other icons report only when tapped.
                    if (index == 0)
                    {
                        item.SetFocus(true);
                        SelectCrew(model.MasterId, model.SlotId);
                    }
                });
            }
        }

        public void ClearButtons()
        {
            scroll.Clear();
        }

        public void SetAllButtonUnFocused()
        {
            foreach (CrewIconMiddle crewIconMiddle in scroll.Items)
            {
                crewIconMiddle.SetFocus(false);
            }
        }
    }
}
