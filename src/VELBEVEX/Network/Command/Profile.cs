/*
 * Fetches the player's profile: the request carries only the api field, and the reply is parsed
 * into nested player data. SetResponseBody deserializes the JSON into ResponseBody and exposes its
 * data as ResponseData. ResponseData.Player holds the name, icon, grade, level, experience and
 * description, plus nested PvP and guild records. Every nested type exposes only getters over
 * serialized fields, so callers can read the reply but not change it through these types.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///プロフィール取得
    ///<summary>
    public class Profile : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Takes no arguments: the request names the profile api and declares no fields of its own
        /// besides api.
        /// </summary>
        public Profile()
        {
            this.ApiName = "profile";
            this.Request = new RequestBody();
        }

        public IObservable<Profile> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Profile>();
        }

        public override void SetResponseBody(string json)
        {
            // JsonUtility matches JSON keys to field names at every nesting depth, e.g.
            // player.pvp_info.rank_name fills RankName; a key absent from the reply leaves its
            // field at the default, 0 for numbers.
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // Data always returns the field typed as BasicData, so this cast only narrows the
            // type.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// JsonUtility works on fields rather than properties, so the Api override keeps its
            /// value in this serialized field.
            /// </summary>
            [SerializeField] private ApiBase api;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody()
            {
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter keeps a value only if it is a BasicData; anything else leaves data null.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class PlayerData
                {
                    [Serializable]
                    public class PvpInfoData
                    {
                        [SerializeField] private string rank_name;
                        [SerializeField] private int ranking;
                        [SerializeField] private int max_consecutive_win_count;
                        public string RankName { get{return this.rank_name;} }
                        public int Ranking { get{return this.ranking;} }
                        public int MaxConsecutiveWinCount { get{return this.max_consecutive_win_count;} }
                    }

                    [Serializable]
                    public class GuildInfoData
                    {
                        [SerializeField] private int id;
                        [SerializeField] private string name;
                        public int Id { get{return this.id;} }
                        public string Name { get{return this.name;} }
                    }

                    [SerializeField] private string name;
                    [SerializeField] private int icon_id;
                    [SerializeField] private int grade;
                    [SerializeField] private int level;
                    /// <summary>
                    /// Current and maximum experience are both stored as sent; any progress ratio,
                    /// such as 30 of 120 giving 0.25, is left to callers.
                    /// </summary>
                    [SerializeField] private int current_exp;
                    [SerializeField] private int max_exp;
                    [SerializeField] private string description;
                    [SerializeField] private PvpInfoData pvp_info;
                    [SerializeField] private GuildInfoData guild_info;
                    public string Name { get{return this.name;} }
                    public int IconId { get{return this.icon_id;} }
                    public int Grade { get{return this.grade;} }
                    public int Level { get{return this.level;} }
                    public int CurrentExp { get{return this.current_exp;} }
                    public int MaxExp { get{return this.max_exp;} }
                    public string Description { get{return this.description;} }
                    public PvpInfoData PvpInfo { get{return this.pvp_info;} }
                    public GuildInfoData GuildInfo { get{return this.guild_info;} }
                }

                [SerializeField] private PlayerData player;
                public PlayerData Player { get{return this.player;} }
            }
        }
    }
}
