/*
 * Specializes the generic fleet list base for CrewModel items and holds a crew detail popup
 * prefab, an icon prefab and a scroll helper.
 */
using VELBEVEX.Text;
using Marine.Menu.Popup;
using UnityEngine;

namespace Marine.Menu.Fleet
{
    public class FleetCrewListPresenterBase : FleetListPresenterBase<CrewModel>
    {
        [SerializeField]
        protected DetailCrewPopupPresenter detailCrewPopupPrefab = default;
        [SerializeField]
        protected CrewIconMiddle itemPrefab = default;

        protected ScrollAssistant<CrewIconMiddle> scroll = new ScrollAssistant<CrewIconMiddle>();

        /// <summary>
        /// Sets up the sort control with this list's default filter.
        /// </summary>
        public virtual void OnAwake()
        {
            InitSortStatus();
        }
    }
}
