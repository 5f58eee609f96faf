/*
 * Starts a facility rebuild during the tutorial through tutorial_homeport_rebuild_start, sending
 * only a progress value. The constructor sets the api name and RequestBody. OnRequestAsObservable
 * offers the request typed as this class. SetResponseBody parses the JSON reply with JsonUtility
 * and exposes its data object as ResponseData. The reply lists the primary materials used, plus
 * the facility's id, state and completion time.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: 母港施設再建開始
    ///<summary>
    public class TutorialHomeportRebuildStart : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Passes progress 0 to the one-argument constructor, so the api name and request are
        /// always set.
        /// </summary>
        public TutorialHomeportRebuildStart()
            : this(0)
        {
        }

        public TutorialHomeportRebuildStart(int progress)
        {
            this.ApiName = "tutorial_homeport_rebuild_start";
            this.Request = new RequestBody(progress);
        }

        public IObservable<TutorialHomeportRebuildStart> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TutorialHomeportRebuildStart>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;
            [SerializeField] private int progress;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int progress)
            {
                this.progress = progress;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    /// <summary>
                    /// Materials are shared Common.ItemData entries, the same type used by the
                    /// tutorial reply's primary material list.
                    /// </summary>
                    [SerializeField] private Common.ItemData[] use_primary_material_list;
                    public Common.ItemData[] UsePrimaryMaterialList { get{return this.use_primary_material_list;} }
                }

                [Serializable]
                public class FacilityData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int state;
                    /// <summary>
                    /// complete_time is a long, so values beyond the int range are read without
                    /// overflow; it is stored as sent and not converted here.
                    /// </summary>
                    [SerializeField] private long complete_time;
                    public int Id { get{return this.id;} }
                    public int State { get{return this.state;} }
                    public long CompleteTime { get{return this.complete_time;} }
                }

                [SerializeField] private PlayerData player;
                /// <summary>
                /// A single facility object rather than a list, so one rebuild start reports one
                /// facility.
                /// </summary>
                [SerializeField] private FacilityData facility;
                public PlayerData Player { get{return this.player;} }
                public FacilityData Facility { get{return this.facility;} }
            }
        }
    }
}
