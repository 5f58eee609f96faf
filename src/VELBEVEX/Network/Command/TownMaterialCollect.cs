/*
 * Collects produced material from one town facility. The request carries the town and facility
 * ids. OnRequestAsObservable exposes the base observable typed as this class. SetResponseBody
 * parses the reply with JsonUtility into a status code, the updated item with the amount just
 * acquired, and a completion time.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///タウン資源回収
    ///<summary>
    public class TownMaterialCollect : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Both ids default to 0.
        /// </summary>
        public TownMaterialCollect()
            : this(0, 0)
        {
        }

        /// <summary>
        /// Arguments come in the order town then facility, the same order as the request fields.
        /// </summary>
        public TownMaterialCollect(int townId, int facilityId)
        {
            this.ApiName = "town_material_collect";
            this.Request = new RequestBody(townId, facilityId);
        }

        public IObservable<TownMaterialCollect> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TownMaterialCollect>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot throw; gives the parsed BasicData or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int town_id;
            [SerializeField] private int facility_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int townId, int facilityId)
            {
                this.town_id = townId;
                this.facility_id = facilityId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// 'as' turns any other ResponseDataBase subtype into null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class UpdateItemData : Common.ItemData
                {
                    [SerializeField] private int acquired_quantity;
                    public int AcquiredQuantity { get{return this.acquired_quantity;} }
                }

                /// <summary>
                /// Raw status code; no meaning is assigned to its values here.
                /// </summary>
                [SerializeField] private int status;
                [SerializeField] private UpdateItemData update_item;
                [SerializeField] private long complete_time;
                public int Status { get{return this.status;} }
                public UpdateItemData UpdateItem { get{return this.update_item;} }
                public long CompleteTime { get{return this.complete_time;} }
            }
        }
    }
}
