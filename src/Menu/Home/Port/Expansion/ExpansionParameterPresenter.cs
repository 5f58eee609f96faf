/*
 * Forwards either a facility level change or one release content to its row view, and lets the
 * row's separator lines be hidden.
 */
using UnityEngine;

namespace Marine.Menu.Home.Port.Expansion
{
    public class ExpansionParameterPresenter : MonoBehaviour
    {
        [SerializeField]
        ExpansionParameterView view = null;

        public void SetupLvUp(FacilityModel model, bool isCompleted = false)
        {
            // beforeLv is always afterLv + 1 and goes into the view's first parameter: Level 3
            // shows "4(+1)", and with isCompleted it shows "3(+1)".
            var afterLv = isCompleted ? (model.Level - 1) : model.Level;
            var beforeLv = afterLv + 1;
            view.SetupAsLv(beforeLv, afterLv, isCompleted);
        }

        public void SetupReleaseContent(FacilityModel.ReleaseContent releaseContent, bool isCompleted = false)
        {
            view.Setup(releaseContent, isCompleted);
        }

        public void DisableLine()
        {
            view.DisableLine();
        }
    }
}
