/*
 * Shows a fleet's ships as icons: the first ship in the larger middle icon with long-press
 * details, the rest in small icons in order.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionFleetIconPresenter : MonoBehaviour
    {
        [SerializeField]
        private ShipIconMiddle middleShip;

        [SerializeField]
        private ShipIconSmall[] smallShipList;

        public void SetData(ShipModel[] shipModels)
        {
            foreach(var shipIcon in smallShipList)
            {
                shipIcon.gameObject.SetActive(false);
            }

            // 一隻目の艦はMiddle生成
            middleShip.Init(shipModels[0], IconMiddleBase.DetailButtonMode.LongPress);

            // Ship i goes to small slot i - 1; e.g. four ships fill slots 0 to 2 and leave the
            // rest hidden. Needs at least one ship and enough slots.
            for(int i = 1; i < shipModels.Length; i++)
            {
                var shipModel = shipModels[i];
                var shipIcon = smallShipList[i - 1];
                shipIcon.gameObject.SetActive(true);
                shipIcon.Init(shipModel);
            }
        }
    }
}
