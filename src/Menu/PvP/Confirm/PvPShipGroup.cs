/*
 * Shows one fleet as a large flagship icon, up to five small escort icons and a formation icon.
 * CreateFleet instantiates these once, and each SetData call then activates, fills or hides them.
 * The icons are reused across calls rather than rebuilt. One SetData overload reads a FleetModel,
 * including its formation; the other reads a ship array and leaves the formation alone.
 */
using UnityEngine;
using Marine.Menu.Sally.Confirm;
using System.Linq;
using Marine.Menu.Popup;

namespace Marine.Menu.PvP.Confirm
{
    public class PvPShipGroup : MonoBehaviour
    {
        [SerializeField]
        private ShipGroupView view;
        [SerializeField]
        private RectTransform formationBase;
        [SerializeField]
        private RectTransform smallShipBase;
        [SerializeField]
        private ShipIconMiddle shipMiddlePrefab;
        [SerializeField]
        private ShipIconMiniButton shipSmallPrefab;
        [SerializeField]
        private FormationIcon formationPrefab;
        [SerializeField]
        private DetailShipPopupPresenter detailShipPopupPrefab;

        private ShipIconMiddle middleShip;
        /// <summary>
        /// Five escort slots, filled after the flagship.
        /// </summary>
        private ShipIconMiniButton[] smallShips = new ShipIconMiniButton[5];
        private FormationIcon formation;

        public void CreateFleet()
        {
            middleShip = Instantiate(shipMiddlePrefab, view.ShipBase, false);
            for (int i = 0; i < 5; i++)
            {
                var ship = Instantiate(shipSmallPrefab, smallShipBase, false);
                ship.Create();
                smallShips[i] = ship;
            }

            formation = Instantiate(formationPrefab, formationBase, false);
            // The disabling panel starts off and is switched off again on every SetData.
            view.DisablePannel.enabled = false;
        }

        private void RemoveFleet()
        {
            Destroy(middleShip.gameObject);
            middleShip = null;

            for (int i = 0; i < smallShips.Length; i++)
            {
                if (smallShips[i] != null)
                {
                    Destroy(smallShips[i].gameObject);
                    smallShips[i] = null;
                }
            }
            Destroy(formation.gameObject);
            formation = null;
        }

        public FormationIcon GetFormation()
        {
            return this.formation;
        }

        public void SetData(FleetModel model, PvPModel pvpModel)
        {
            view.DisablePannel.enabled = false;

            // Escorts are the non-zero ids minus the flagship, clamped at 0. For ShipIds {12, 7,
            // 0, 0, 0, 0}, two are non-zero, so shipCount is 1 and slot 0 shows ShipList[1].
            var shipCount = model.ShipIds.Count(id => id != 0) - 1;
            if (shipCount < 0)
            {
                shipCount = 0;
            }

            // 旗艦
            if (model.ShipIds.Length > 0 && model.ShipIds[0] != 0)
            {
                middleShip.gameObject.SetActive(true);
                middleShip.Init(model.ShipList[0], IconMiddleBase.DetailButtonMode.LongPress);
                middleShip.SetWeatherState(model.ShipList[0], pvpModel.WeatherType, pvpModel.TimeType);
                middleShip.SetActiveBelongArea(false);
                view.NoShipText.gameObject.SetActive(false);
            }
            else
            {
                middleShip.gameObject.SetActive(false);
                view.NoShipText.gameObject.SetActive(true);
            }

            // それ以外
            for (var k = 0; k < smallShips.Length; k++)
            {
                if (k < shipCount)
                {
                    // The for-loop variable is shared by every iteration's closure, so copying it
                    // keeps each long-press bound to its own ship.
                    var j = k;
                    var model2 = model.ShipList[k + 1];
                    smallShips[k].Get.Init(model2);
                    smallShips[k].Get.SetWeatherState(model2, pvpModel.WeatherType, pvpModel.TimeType);
                    smallShips[k].gameObject.SetActive(true);
                    smallShips[k].SetLongPressObserver(() =>
                    {
                        DetailShipPopupPresenter.Show(detailShipPopupPrefab, model.ShipList[j + 1], null);
                    });
                }
                else
                {
                    smallShips[k].gameObject.SetActive(false);
                }
            }
            // 陣形ボタンを設定
            formation.SetData(model.FormationId);
        }

        /// <summary>
        /// Slot k shows models[k + 1] whenever that index exists, with no count of non-zero ids;
        /// models[0] must exist, since it is read before any length check.
        /// </summary>
        public void SetData(ShipModel[] models, PvPModel pvpModel)
        {
            view.DisablePannel.enabled = false;

            // 旗艦
            if (models[0] != null)
            {
                middleShip.gameObject.SetActive(true);
                middleShip.Init(models[0], IconMiddleBase.DetailButtonMode.LongPress);
                middleShip.SetWeatherState(models[0], pvpModel.WeatherType, pvpModel.TimeType);
                middleShip.SetActiveBelongArea(false);

                view.NoShipText.gameObject.SetActive(false);
            }
            else
            {
                middleShip.gameObject.SetActive(false);
                view.NoShipText.gameObject.SetActive(true);
            }

            // それ以外
            for (var k = 0; k < smallShips.Length; k++)
            {
                if (k + 1 < models.Length)
                {
                    var j = k;
                    var model2 = models[k + 1];
                    smallShips[k].Get.Init(model2);
                    smallShips[k].gameObject.SetActive(true);
                    smallShips[k].Get.SetWeatherState(model2, pvpModel.WeatherType, pvpModel.TimeType);
                    smallShips[k].SetLongPressObserver(() =>
                    {
                        DetailShipPopupPresenter.Show(detailShipPopupPrefab, models[j + 1], null);
                    });
                }
                else
                {
                    smallShips[k].gameObject.SetActive(false);
                }
            }
        }
    }
}
