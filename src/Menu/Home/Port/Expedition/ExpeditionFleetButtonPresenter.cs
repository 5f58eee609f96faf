/*
 * Fills a scrolling list with one button per fleet that has ships, marks fleets that are on
 * expedition, and keeps focus on one selected button. Clicking a button moves focus, records its
 * zero-based position and fleet model, and passes the model to the callback given at
 * initialization.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Marine.Menu;
using Marine.Menu.Fleet;

namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionFleetButtonPresenter : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect scrollView;

        [SerializeField]
        private FleetButton originFleetButton;

        [SerializeField]
        private List<FleetButton> expeditionFleetButtonList;

        private ScrollAssistant<FleetButton> scroll = new ScrollAssistant<FleetButton>();

        /// <summary>
        /// Zero-based position into the filtered fleet array built in OnInitilize; it is kept
        /// between calls so reopening the list restores focus.
        /// </summary>
        private int selectedFleetIndex = 0;
        public int SelectedFleetIndex { get { return selectedFleetIndex; } }

        private FleetModel selectedFleetModel;

        public void OnInitilize(ExpeditionFleetAct fleetButtonAct)
        {
            scroll.Clear();
            scroll.Init(scrollView, originFleetButton, true);

            var existFleetList = GameModel.Instance.FleetModelList.Where(l => l.IsExistShip).ToArray();
            // Resets a stale position when fewer fleets have ships than before, so the focus
            // lookup below stays in range.
            if (selectedFleetIndex >= existFleetList.Length)
            {
                selectedFleetIndex = 0;
            }
            scroll.Load(existFleetList.Length, (item, index) =>
            {
                var model = existFleetList[index];
                item.Init();
                item.ResetFocus();
                item.SetData(string.Format("第{0}艦隊", model.Id), model.TotalCapability);
                item.SetObserver(() =>
                {
                    // Every loaded item loses focus first so only the clicked one stays
                    // highlighted.
                    foreach (var obj in scroll.Items)
                    {
                        obj.ResetFocus();
                    }
                    item.SetFocus(true);
                    selectedFleetIndex = index;
                    selectedFleetModel = existFleetList[index];
                    fleetButtonAct(selectedFleetModel);
                });
                var isExpedition = ExpeditionModel.Instance.IsFleetOnExpedition(model.Id);
                item.SetOnExpedition(isExpedition);
                // Initial focus compares fleet ids with the fleet at the stored position rather
                // than comparing indexes.
                item.SetFocus(model.Id == existFleetList[selectedFleetIndex].Id);
                selectedFleetModel = model;
            });
        }
    }
}
