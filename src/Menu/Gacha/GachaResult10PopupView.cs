/*
 * Creates mini ship icons for the result popup under one layer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Gacha
{
    public class GachaResult10PopupView : MonoBehaviour
    {
        [SerializeField] Button closeButton;
        [SerializeField] Transform shipIconLayer;
        [SerializeField] ShipIconMiniButton shipIconPrefab;

        /// <summary>
        /// Last icon created by AddShipIcon; each call reassigns it.
        /// </summary>
        public ShipIconMiniButton Icon { get; private set; }

        public Button CloseButton { get { return closeButton; } }
        
        public void AddShipIcon(GachaShipModel model)
        {
            Icon = Instantiate(shipIconPrefab, shipIconLayer, false);
            Icon.Create();
            Icon.Get.Init(model);
            // IsNew is passed as the unique-image flag.
            Icon.Get.SetUniqueImage(model.IsNew);
        }
    }
}
