/*
 * Builds a view model for one expedition group from the server's group data, holding one sea model
 * per expedition entry. It answers which area is selected and how many areas have a fleet
 * assigned. The selection lives in the ExpeditionModel singleton, which GetSelectedAreaModel reads
 * and may overwrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VELBEVEX.Network;

namespace Marine.Menu.Home.Port.Expedition
{
    public class ExpeditionCountryModel
    {
        public ExpeditionCountryModel(ExpeditionPatrolInfo.ResponseBody.BasicData.ExpeditionGroupData expeditionGroupData)
        {
            GroupId = expeditionGroupData.GroupId;

            GroupName = expeditionGroupData.GroupName;

            MaxFleetCount = expeditionGroupData.MaxFleetCount;

            // Create ExpeditionArea
            ExpeditionAreaList = new List<ExpeditionSeaModel>();

            // Sea models keep the server's order, so index 0 is the first listed area and is the
            // selection fallback below.
            foreach (var expeditionData in expeditionGroupData.ExpeditionList)
            {
                var expeditionSeaModel = new ExpeditionSeaModel(expeditionData);
                ExpeditionAreaList.Add(expeditionSeaModel);
            }

        }



        public int GroupId { get; private set; }

        public string GroupName { get; private set; }

        public int MaxFleetCount { get; private set; }

        public List<ExpeditionSeaModel> ExpeditionAreaList { get; private set; }

        /// <summary>
        /// 最大艦隊数まで遠征中かどうか
        /// </summary>
        public bool IsMaxFleetExpedtion
        {
            // True only when the count equals MaxFleetCount exactly; e.g. max 3 with areas holding
            // fleets 2, 4 and 0 counts 2, so false.
            get { return MaxFleetCount == GetExpeditingFleetCount(); }
        }

        public ExpeditionSeaModel GetSelectedAreaModel()
        {
            var expeditionSeaModel = ExpeditionAreaList.FirstOrDefault(x => x.ExpeditionId == ExpeditionModel.Instance.SelectedAreaId);
            // When the stored id matches no area here, the first area is chosen and its id is
            // written back to the singleton so later lookups agree; the list must not be empty.
            if(expeditionSeaModel == null)
            {
                expeditionSeaModel = ExpeditionAreaList[0];
                ExpeditionModel.Instance.SetSelectedAreaId(expeditionSeaModel.ExpeditionId);
            }

            return expeditionSeaModel != null ? expeditionSeaModel : ExpeditionAreaList[0];
        }



        public int GetExpeditingFleetCount()
        {
            // An area counts as expediting when its FleetId is positive.
            return ExpeditionAreaList.Count(x => x.FleetId > 0);
        }
    }
}
