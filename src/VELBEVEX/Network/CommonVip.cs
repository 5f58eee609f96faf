/*
 * Read-only data for a VIP rank-up: counts of fleets, ships, crew and parts, a
 * Common.CompleteTimeInfoData, and a list of FleetData. In that list each fleet holds its ship
 * ids, a formation id and a release level. Unity fills the private fields by name, and the
 * properties return them unchanged.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通VIP通信モデル
    ///<summary>
    public class CommonVip
    {
        ///<summary>
        ///VIPランクアップ情報データ
        ///<summary>
        [Serializable]
        public class VipRankupInfoData
        {
            [Serializable]
            public class FleetData
            {
                [SerializeField] private int id;
                /// <summary>
                /// Ship ids are long, unlike the int ids elsewhere in these models, so narrowing
                /// them to int could lose values.
                /// </summary>
                [SerializeField] private long[] ship_ids;
                [SerializeField] private int formation_id;
                [SerializeField] private int release_level;
                public int Id { get{return this.id;} }
                public long[] ShipIds { get{return this.ship_ids;} }
                public int FormationId { get{return this.formation_id;} }
                public int ReleaseLevel { get{return this.release_level;} }
            }

            /// <summary>
            /// fleet_count is stored separately and is not computed from fleet_list, so this class
            /// does not keep the two equal.
            /// </summary>
            [SerializeField] private int fleet_count;
            [SerializeField] private int ship_count;
            [SerializeField] private int crew_count;
            [SerializeField] private int parts_count;
            [SerializeField] private Common.CompleteTimeInfoData complete_time_info;
            [SerializeField] private FleetData[] fleet_list;
            public int FleetCount { get{return this.fleet_count;} }
            public int ShipCount { get{return this.ship_count;} }
            public int CrewCount { get{return this.crew_count;} }
            public int PartsCount { get{return this.parts_count;} }
            public Common.CompleteTimeInfoData CompleteTimeInfo { get{return this.complete_time_info;} }
            public FleetData[] FleetList { get{return this.fleet_list;} }
        }
    }
}
