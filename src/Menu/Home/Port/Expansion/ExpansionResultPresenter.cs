/*
 * Fills the expansion result scroll list for a facility: first a level row, then one row per
 * release content.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Expansion
{
    public class ExpansionResultPresenter : MonoBehaviour
    {
        [SerializeField]
        ExpansionParameterPresenter expansionParameterPrefab = null;

        [SerializeField]
        ScrollRect scrollView = null;

        ScrollAssistant<ExpansionParameterPresenter> scroll = new ScrollAssistant<ExpansionParameterPresenter>();

        public void InstantiateParameter(FacilityModel model)
        {
            // The scroll is cleared and initialized again on every call, so a second call rebuilds
            // the list rather than appending to it.
            scroll.Clear();
            scroll.Init(scrollView, expansionParameterPrefab, true);
            // The count is the release contents plus one for the level row at index 0, so row i
            // shows ReleaseContentList[i - 1]; with three contents there are four rows, and row 2
            // shows content 1.
            scroll.Load(model.Rebuild.ReleaseContentList.Count + 1, (item, index) =>
            {
                if (index == 0)
                {
                    item.SetupLvUp(model);
                }
                else
                {
                    var release = model.Rebuild.ReleaseContentList[index - 1];
                    item.SetupReleaseContent(release);
                }
            });
        }
    }
}
