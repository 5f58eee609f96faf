/*
 * Right panel for ship selection. It shows the picked ship's stats and mini icon, and previews the
 * current fleet's capability and cost if the picked ship replaces the one given as before.
 * IsCostOver compares the cost stored by the last full SetData against the player's fleet cost
 * limit.
 */
using UnityEngine;

namespace Marine.Menu.Fleet.Select
{
    public class FleetShipRightPresenter : FleetRightPresenterBase
    {
        public bool IsCostOver { get { return cost > SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost; } }
        
        [SerializeField]
        ShipIconMiniButton itemPrefab;
        ShipIconMiniButton item;

        int cost;

        public override void CreateMiniIcon()
        {
            item = Instantiate(itemPrefab, view.MiniIconBase, false);
            item.Create();
        }

        public void SetData(ShipModel after, ShipModel before = null)
        {
            var bef = before == null;
            var aft = after == null;
            if (bef)
            {
                beforeGraph.gameObject.SetActive(false);
            }

            view.SetSelectedShipView(after);
            item.Get.Init(after);
            item.Get.gameObject.SetActive(after != null);

            //その他の艦船または数値なしの場合
            var model = FleetModelManager.Instance.CurrentFleet;
            // With no picked ship, the graph is drawn empty with max 1 and the fleet's current
            // values are shown. The stored cost is left unchanged.
            if (aft)
            {
                view.ShowBeforeGraphTitle(false);
                afterGraph.SetData(new StatusModel(), 1);
                view.SetFleetCapability(model.TotalCapability);
                view.SetCost(model.GetCost(), SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost);
                return;
            }

            // Both graphs share the larger of the two maxima so their bars use one scale, and a
            // max of 0 becomes 1.
            var max = !bef ? Mathf.Max(before.SumStatus.GetGraphMax(), after.SumStatus.GetGraphMax()) : after.SumStatus.GetGraphMax();
            if (max == 0)
            {
                max = 1;
            }
            //以前なし　⇛　見えない
            afterGraph.SetData(after.SumStatus, max);

            var capability = model.TotalCapability;
            int totalCapability;
            var totalCost = model.GetCost();
            int cost;
            // Example: take fleet capability 100 and cost 20, with before at 30 and 5 and after at
            // 40 and 8. A swap gives 110 (+10) and cost 23. With no before, the result is 140
            // (+40) and 28. If both ships share a fleet, the values stay 100 (0) and 20.
            if (bef)
            {
                totalCapability = capability + after.TotalCapability;
                cost = totalCost + after.Cost;
                beforeGraph.gameObject.SetActive(false);
            }
            else
            {
                totalCapability = capability - before.TotalCapability + after.TotalCapability;
                cost = totalCost - before.Cost + after.Cost;
                if (before.FleetId == after.FleetId)
                {
                    totalCapability = capability;
                    cost = totalCost;
                }
                beforeGraph.SetData(before.SumStatus, max);
            }
            view.SetFleetCapability(totalCapability, totalCapability - capability);

            var max2 = SingletonClass<GameModel>.Instance.PlayerModel.ContentsLimit.FleetCost;
            view.SetCost(cost, max2);
            this.cost = cost;
        }
        public override void Remove()
        {
            base.Remove();
            Destroy(item.gameObject);
            item = null;
        }

    }
}
