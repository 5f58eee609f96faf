/*
 * Wraps the tutorial_ship_levelup_list server command: it sends a tutorial progress value, parses
 * the reply with JsonUtility and exposes the player's currency and steel with two lists of
 * per-ship entries. The two entry types carry the same fields (ship id, level, status array,
 * currency cost and steel cost). They are separate classes, mapped to the JSON arrays
 * levelup_ship_list and levelup_simulation_list. This command also offers a typed observable, so
 * subscribers get the command as TutorialShipLevelupList and can reach ResponseData without a
 * cast.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///チュートリアル: 艦船レベルアップ一覧
    ///<summary>
    public class TutorialShipLevelupList : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public TutorialShipLevelupList()
            : this(0)
        {
        }

        public TutorialShipLevelupList(int progress)
        {
            this.ApiName = "tutorial_ship_levelup_list";
            this.Request = new RequestBody(progress);
        }

        /// <summary>
        /// Passes this class as the type argument to the base class's generic
        /// OnRequestAsObservable, so the observable's element type is TutorialShipLevelupList
        /// rather than a base type.
        /// </summary>
        public IObservable<TutorialShipLevelupList> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<TutorialShipLevelupList>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // The cast always succeeds because the Data getter returns the field declared as
            // BasicData.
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

            /// <summary>
            /// The setter uses as, so a ResponseDataBase of any other subtype is stored as null
            /// instead of throwing.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int currency;
                    [SerializeField] private int steel;
                    public int Currency { get{return this.currency;} }
                    public int Steel { get{return this.steel;} }
                }

                [Serializable]
                public class LevelupShipData
                {
                    [SerializeField] private long ship_id;
                    [SerializeField] private int level;
                    /// <summary>
                    /// Status is kept exactly as sent; nothing here gives a meaning or a fixed
                    /// length to its elements.
                    /// </summary>
                    [SerializeField] private int[] status;
                    [SerializeField] private int need_currency;
                    [SerializeField] private int need_steel;
                    public long ShipId { get{return this.ship_id;} }
                    public int Level { get{return this.level;} }
                    public int[] Status { get{return this.status;} }
                    public int NeedCurrency { get{return this.need_currency;} }
                    public int NeedSteel { get{return this.need_steel;} }
                }

                [Serializable]
                public class LevelupSimulationData
                {
                    [SerializeField] private long ship_id;
                    [SerializeField] private int level;
                    [SerializeField] private int[] status;
                    [SerializeField] private int need_currency;
                    [SerializeField] private int need_steel;
                    public long ShipId { get{return this.ship_id;} }
                    public int Level { get{return this.level;} }
                    public int[] Status { get{return this.status;} }
                    public int NeedCurrency { get{return this.need_currency;} }
                    public int NeedSteel { get{return this.need_steel;} }
                }

                [SerializeField] private PlayerData player;
                [SerializeField] private LevelupShipData[] levelup_ship_list;
                /// <summary>
                /// This array is kept apart from levelup_ship_list even though the element types
                /// have identical fields, so each JSON array maps to its own class.
                /// </summary>
                [SerializeField] private LevelupSimulationData[] levelup_simulation_list;
                public PlayerData Player { get{return this.player;} }
                public LevelupShipData[] LevelupShipList { get{return this.levelup_ship_list;} }
                public LevelupSimulationData[] LevelupSimulationList { get{return this.levelup_simulation_list;} }
            }
        }
    }
}
