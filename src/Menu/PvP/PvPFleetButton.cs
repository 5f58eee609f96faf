/*
 * Fills one fleet entry in a scrolling list from a FleetModel, showing its name, total capability
 * and a ship icon made from the first ship in ShipList. Focus and the selected flag have no fields
 * of their own. Their state is the enabled flag of images in PvPFleetButtonView, so reads and
 * writes go straight to those images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP
{
    public class PvPFleetButton : ScrollItemBase
    {
        [SerializeField]
        private PvPFleetButtonView view = null;

        [SerializeField]
        private ShipIconMini shipIconPrefab;

        public ShipIconMini ShipIcon
        {
            private set;
            get;
        }

        public override void Init()
        {
            // The ship icon is instantiated only on the first call, under view.IconBase without
            // keeping world position. Later calls reuse it.
            if (ShipIcon == null)
            {
                ShipIconMini icon = Instantiate(shipIconPrefab, view.IconBase, false);
                ShipIcon = icon;
            }
        }

        public void SetData(FleetModel model)
        {
            Init();
            view.FleetName.text = model.GetName;
            view.SetTotalCapability(model.TotalCapability);
            ShipIcon.Init(model.ShipList[0]);
        }

        public void SetData()
        {
            Init();
            view.FleetName.text = "第99艦隊";
            view.SetTotalCapability(9999999);
        }

        public override void ResetFocus()
        {
            SetFocus(false);
        }

        public override void SetFocus(bool bFocus)
        {
            view.FocusImage.enabled = bFocus;
        }

        public override bool GetFocus()
        {
            return view.FocusImage.enabled;
        }

        public override bool IsShowSelectedFlagIcon
        {
            get
            {
                return view.SelectedFlagIcon.enabled;
            }
            set
            {
                view.SelectedFlagIcon.enabled = value;
            }
        }
    }
}
