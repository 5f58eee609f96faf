/*
 * Renders the hired crew in the complete-hire popup and exposes its close button. Each Setup call
 * adds a new middle-sized icon under the holder, without removing earlier ones, and turns its
 * detail button off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Employment.Popup
{
	public class CompleteEmployPopupView : MonoBehaviour
	{
        [SerializeField]
        RectTransform crewIconHolderTr = null;

        [SerializeField]
        CrewIconMiddle crewIconPrefab;

        [SerializeField]
        Button closeButton = null;

        public Button CloseButton
        {
            get { return closeButton; }
        }

        public void Setup(CrewModel model) {
            CrewIconMiddle icon = Instantiate(crewIconPrefab, crewIconHolderTr, false);
            icon.Init(model, IconMiddleBase.DetailButtonMode.None);
        }
    }
}
