/*
 * Right-hand panel for choosing parts. It shows the candidate part's mini icon and compares the
 * current ship's status and fleet power with the slotted part against the same values with the
 * candidate in its place. The icon comes from CreateMiniIcon, which has to run before SetData or
 * Remove touches it.
 */
using VELBEVEX.Text;
using VELBEVEX.Text;
using UnityEngine;

namespace Marine.Menu.Fleet.Select
{
    public class FleetPartsRightPresenter : FleetRightPresenterBase
    {
        [SerializeField]
        private PartsIconMiniButton itemPrefab;
        private PartsIconMiniButton item;

        public override void CreateMiniIcon()
        {
            this.item = Instantiate(this.itemPrefab, this.view.MiniIconBase, false);
            this.item.Create();
        }

        /// <summary>
        /// A null before stands for an empty slot and a null after for no candidate. With no
        /// candidate, the after graph is blank and the power change is 0.
        /// </summary>
        public void SetData(PartsModel after, PartsModel before = null)
        {
            bool isEmptyBefore = (before == null);
            bool isEmptyAfter = (after == null);

            this.view.SetSelectedPartsView(after);
            this.item.Get.Init(after);
            this.item.Get.gameObject.SetActive(after != null);

            ShipModel model = SingletonClass<FleetModelManager>.Instance.CurrentShip;

            if (isEmptyBefore)
            {
                this.beforeGraph.SetData(model.SumStatus, model.SumStatus.GetGraphMax());
            }

            if (isEmptyAfter)
            {
                this.afterGraph.SetData(new StatusModel());
                this.view.SetFleetCapability(model.TotalCapability, 0);
            }
            else
            {
                var status = new StatusModel();
                status += model.SumStatus;
                if (!isEmptyBefore)
                {
                    status -= before.Status;
                }
                status += after.Status;
                // With an outgoing part, both graphs use the larger of the two maximums; with an
                // empty slot, the new status's maximum is used.
                int max = isEmptyBefore ? status.GetGraphMax() : Mathf.Max(model.SumStatus.GetGraphMax(), status.GetGraphMax());
                // ゼロ除算を防止
                if (max == 0)
                    max = 1;
                this.beforeGraph.SetData(model.SumStatus, max);
                this.afterGraph.SetData(status, max);

                // 戦力の変化
                int power = model.TotalCapability;
                int changedPower;
                if (isEmptyBefore)
                {
                    changedPower = power + after.Capability;
                }
                else
                {
                    changedPower = power - before.Capability + after.Capability;
                    // Example: power 300, outgoing part 25 and incoming part 35 give 310 and a
                    // change of 10. When both parts are on the same ship, the power stays at 300.
                    if (before.ShipId == after.ShipId)
                    {
                        changedPower = power;
                    }
                }
                this.view.SetFleetCapability(changedPower, (changedPower - power));
            }
        }

        public override void Remove()
        {
            base.Remove();

            // Destroying the icon and clearing the field means CreateMiniIcon must run again
            // before the panel is reused.
            Destroy(this.item.gameObject);
            this.item = null;
        }
    }
}
