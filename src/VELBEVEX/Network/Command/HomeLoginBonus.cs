/*
 * Asks the server for login bonus results under home_login_bonus, with a request body that carries
 * only the api block. The reply is parsed into a LoginBonusData holding whether a bonus was
 * granted plus its normal, VIP and event details. OnRequestAsObservable gives a typed observable
 * of this command, and ResponseData is filled only when SetResponseBody runs.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ログインボーナス取得
    ///<summary>
    public class HomeLoginBonus : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        public HomeLoginBonus()
        {
            this.ApiName = "home_login_bonus";
            this.Request = new RequestBody();
        }

        public IObservable<HomeLoginBonus> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<HomeLoginBonus>();
        }

        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            // ResponseData comes from the same parsed body stored as ResponseBase, so both always
            // describe one reply.
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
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

            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                [Serializable]
                public class LoginBonusData
                {
                    [SerializeField] private bool is_get_bonus;
                    [SerializeField] private CommonHome.NormalLoginBonusData normal_login_bonus;
                    [SerializeField] private CommonHome.VipLoginBonusData[] vip_login_bonus_list;
                    [SerializeField] private CommonHome.EventLoginBonusData[] event_login_bonus_list;
                    public bool IsGetBonus { get{return this.is_get_bonus;} }
                    public CommonHome.NormalLoginBonusData NormalLoginBonus { get{return this.normal_login_bonus;} }
                    public CommonHome.VipLoginBonusData[] VipLoginBonusList { get{return this.vip_login_bonus_list;} }
                    public CommonHome.EventLoginBonusData[] EventLoginBonusList { get{return this.event_login_bonus_list;} }
                }

                /// <summary>
                /// Read from the login_bonus key, so the JSON data object must nest the bonus
                /// fields one level deep.
                /// </summary>
                [SerializeField] private LoginBonusData login_bonus;
                public LoginBonusData LoginBonus { get{return this.login_bonus;} }
            }
        }
    }
}
