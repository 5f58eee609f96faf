using LH.Tables;
using VELBEVEX.Text;
using Marine.Menu.Ship;
using Marine.Menu.Popup;
using LH.Models;
using LH.Models.Fleet;
using LH.Settings;
using UnityEngine;
using Marine.Menu.Help;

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
        /// Must run before FilterData is read, because the sort status is set up only here.
        /// </summary>
        public virtual void OnAwake()
        {
            InitSortStatus();
        }
    }
}
