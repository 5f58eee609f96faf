/*
 * Fetches tree data grouped by country and parses it. The request has no parameters besides api,
 * so one parameterless constructor sets everything, and SetResponseBody parses the reply with
 * JsonUtility. Each country holds an array of tree nodes. A node has a grid position, a ship
 * master record, the id of a previous node, a state code, an unlock name, a new flag and a
 * scenario id. The reply also carries an opened rarity and a released flag for the whole response.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///任務の樹情報取得
    ///<summary>
    public class Tree : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// The only constructor, since the request takes no id.
        /// </summary>
        public Tree()
        {
            this.ApiName = "tree";
            this.Request = new RequestBody();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Cannot throw; the BasicData or null.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            /// <summary>
            /// Empty: the only serialized field is api, which is set through the overridden Api
            /// property.
            /// </summary>
            public RequestBody()
            {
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
                public class CountryData
                {
                    [Serializable]
                    public class TreeData
                    {
                        [SerializeField] private int id;
                        /// <summary>
                        /// Integer position as sent; no scaling happens here.
                        /// </summary>
                        [SerializeField] private int pos_x;
                        [SerializeField] private int pos_y;
                        [SerializeField] private Common.ShipMasterData ship;
                        /// <summary>
                        /// Nodes are linked only by this id, not by object references, so following
                        /// a link means searching the country's nodes by Id.
                        /// </summary>
                        [SerializeField] private int previous_id;
                        [SerializeField] private int state;
                        [SerializeField] private string unlock_name;
                        [SerializeField] private bool is_new;
                        [SerializeField] private int scenario_id;
                        public int Id { get{return this.id;} }
                        public int PosX { get{return this.pos_x;} }
                        public int PosY { get{return this.pos_y;} }
                        /// <summary>
                        /// Common.ShipMasterData is read in the same JsonUtility pass, so it must
                        /// be serializable for its fields to be filled.
                        /// </summary>
                        public Common.ShipMasterData Ship { get{return this.ship;} }
                        public int PreviousId { get{return this.previous_id;} }
                        public int State { get{return this.state;} }
                        public string UnlockName { get{return this.unlock_name;} }
                        public bool IsNew { get{return this.is_new;} }
                        public int ScenarioId { get{return this.scenario_id;} }
                    }

                    [SerializeField] private int id;
                    /// <summary>
                    /// Nodes stay nested under their country; there is no flat list of all nodes.
                    /// </summary>
                    [SerializeField] private TreeData[] tree_list;
                    public int Id { get{return this.id;} }
                    public TreeData[] TreeList { get{return this.tree_list;} }
                }

                [SerializeField] private CountryData[] country_list;
                [SerializeField] private int opened_rarity;
                [SerializeField] private bool is_released;
                public CountryData[] CountryList { get{return this.country_list;} }
                public int OpenedRarity { get{return this.opened_rarity;} }
                public bool IsReleased { get{return this.is_released;} }
            }
        }
    }
}
