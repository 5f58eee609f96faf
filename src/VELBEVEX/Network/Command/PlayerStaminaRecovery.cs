/*
 * Sends a "player_stamina_recovery" request naming a stamina id and an item id, and parses back
 * the player's ingot, ticket and stamina state. The constructor fixes both ids in RequestBody.
 * SetResponseBody deserializes the reply with JsonUtility and stores it as ResponseBase and the
 * typed ResponseData.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///スタミナ回復
    ///<summary>
    public class PlayerStaminaRecovery : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains with both ids 0.
        /// </summary>
        public PlayerStaminaRecovery()
            : this(0, 0)
        {
        }

        /// <summary>
        /// Arguments are copied in order into stamina_id and item_id: (1, 7) sends stamina_id 1 and
        /// item_id 7, and swapping them still compiles since both are int.
        /// </summary>
        public PlayerStaminaRecovery(int staminaId, int itemId)
        {
            this.ApiName = "player_stamina_recovery";
            this.Request = new RequestBody(staminaId, itemId);
        }

        public IObservable<PlayerStaminaRecovery> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<PlayerStaminaRecovery>();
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
            [SerializeField] private int stamina_id;
            [SerializeField] private int item_id;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int staminaId, int itemId)
            {
                this.stamina_id = staminaId;
                this.item_id = itemId;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter's as-cast stores null for a ResponseDataBase of another type.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Shares the ingot and ticket fields with JobCrewUpdate's PlayerData but adds
                /// stamina, so the two are separate types and not interchangeable.
                /// </summary>
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private int ingot;
                    [SerializeField] private Common.ItemData ticket;
                    [SerializeField] private Common.StaminaData stamina;
                    public int Ingot { get{return this.ingot;} }
                    public Common.ItemData Ticket { get{return this.ticket;} }
                    public Common.StaminaData Stamina { get{return this.stamina;} }
                }

                [SerializeField] private PlayerData player;
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
