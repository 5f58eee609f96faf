/*
 * Requests the home screen data under the api name home, sending one is_first_access integer. The
 * reply is parsed into one BasicData that bundles player stamina and tickets, badge counts,
 * banners, news, login bonus results, pass, PvP and competition results, and several notices. A
 * caller constructs the command and subscribes through OnRequestAsObservable. SetResponseBody
 * turns the raw JSON into ResponseBase and ResponseData together, and until it runs both are
 * unset.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///ホーム情報取得
    ///<summary>
    public class Home : CommandBase
    {
        public ResponseBody.BasicData ResponseData { get; private set; }

        /// <summary>
        /// Chains to the int constructor with 0, so a default Home sends is_first_access as 0.
        /// </summary>
        public Home()
            : this(0)
        {
        }

        /// <summary>
        /// isFirstAccess is an int, not a bool, and is passed through unchecked, so whatever value
        /// the caller gives reaches the request body.
        /// </summary>
        public Home(int isFirstAccess)
        {
            this.ApiName = "home";
            this.Request = new RequestBody(isFirstAccess);
        }

        /// <summary>
        /// Calls the base class's generic OnRequestAsObservable with Home as the type argument.
        /// Subscribers therefore get this command back typed as Home and can read ResponseData
        /// without a cast.
        /// </summary>
        public IObservable<Home> OnRequestAsObservable()
        {
            return this.OnRequestAsObservable<Home>();
        }

        /// <summary>
        /// Parses json with JsonUtility into ResponseBody, and keys absent from the JSON leave the
        /// matching fields unset. The one parsed object is kept twice: as ResponseBase for shared
        /// handling and, through Data, as the typed ResponseData.
        /// </summary>
        public override void SetResponseBody(string json)
        {
            var body = JsonUtility.FromJson<ResponseBody>(json);
            this.ResponseBase = body;
            this.ResponseData = (ResponseBody.BasicData)body.Data;
        }

        [Serializable]
        public class RequestBody : RequestBodyBase
        {
            /// <summary>
            /// Serialized under the api key of the request JSON. The Api override below is its only
            /// accessor, so code in RequestBodyBase reaches it through that override.
            /// </summary>
            [SerializeField] private ApiBase api;
            /// <summary>
            /// The snake_case name is the JSON key written into the request, so renaming the field
            /// changes the payload.
            /// </summary>
            [SerializeField] private int is_first_access;

            protected override ApiBase Api { get{return this.api;} set{this.api = value;} }

            public RequestBody(int isFirstAccess)
            {
                this.is_first_access = isFirstAccess;
            }
        }

        [Serializable]
        public class ResponseBody : ResponseBodyBase
        {
            [SerializeField] private BasicData data;

            /// <summary>
            /// The setter converts with as, so a ResponseDataBase of another type is stored as null
            /// instead of raising an error.
            /// </summary>
            public override ResponseDataBase Data { get{return this.data;} protected set{this.data = value as BasicData;} }

            [Serializable]
            public class BasicData : ResponseDataBase
            {
                /// <summary>
                /// Only stamina and ticket holdings are carried in this reply, each as an array of
                /// shared Common types.
                /// </summary>
                [Serializable]
                public class PlayerData
                {
                    [SerializeField] private Common.StaminaData[] stamina_list;
                    [SerializeField] private Common.ItemData[] ticket_list;
                    public Common.StaminaData[] StaminaList { get{return this.stamina_list;} }
                    public Common.ItemData[] TicketList { get{return this.ticket_list;} }
                }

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

                [Serializable]
                public class BadgeInfoData
                {
                    [SerializeField] private string quest_campaign_title;
                    [SerializeField] private string tree_campaign_title;
                    [SerializeField] private string event_campaign_title;
                    public string QuestCampaignTitle { get{return this.quest_campaign_title;} }
                    public string TreeCampaignTitle { get{return this.tree_campaign_title;} }
                    public string EventCampaignTitle { get{return this.event_campaign_title;} }
                }

                [Serializable]
                public class PurchasedPassData
                {
                    [SerializeField] private int id;
                    [SerializeField] private int get_ingot;
                    [SerializeField] private int rest_date;
                    [SerializeField] private int rest_count;
                    [SerializeField] private int max_count;
                    public int Id { get{return this.id;} }
                    public int GetIngot { get{return this.get_ingot;} }
                    public int RestDate { get{return this.rest_date;} }
                    public int RestCount { get{return this.rest_count;} }
                    public int MaxCount { get{return this.max_count;} }
                }

                [Serializable]
                public class PvpResultData
                {
                    [SerializeField] private int id;
                    [SerializeField] private Common.BannerData banner;
                    [SerializeField] private int ranking;
                    [SerializeField] private int change_rank_state;
                    [SerializeField] private string change_rank_name;
                    [SerializeField] private long next_start_time;
                    [SerializeField] private long next_end_time;
                    public int Id { get{return this.id;} }
                    public Common.BannerData Banner { get{return this.banner;} }
                    public int Ranking { get{return this.ranking;} }
                    public int ChangeRankState { get{return this.change_rank_state;} }
                    public string ChangeRankName { get{return this.change_rank_name;} }
                    public long NextStartTime { get{return this.next_start_time;} }
                    public long NextEndTime { get{return this.next_end_time;} }
                }

                [Serializable]
                public class CompetitionResultData
                {
                    [SerializeField] private int id;
                    [SerializeField] private string stage_name;
                    [SerializeField] private long start_time;
                    [SerializeField] private long end_time;
                    [SerializeField] private bool is_destroy;
                    [SerializeField] private int contribution_point;
                    [SerializeField] private Common.ItemData[] destroy_reward_list;
                    [SerializeField] private Common.ItemData total_contribution_reward;
                    public int Id { get{return this.id;} }
                    public string StageName { get{return this.stage_name;} }
                    public long StartTime { get{return this.start_time;} }
                    public long EndTime { get{return this.end_time;} }
                    public bool IsDestroy { get{return this.is_destroy;} }
                    public int ContributionPoint { get{return this.contribution_point;} }
                    public Common.ItemData[] DestroyRewardList { get{return this.destroy_reward_list;} }
                    public Common.ItemData TotalContributionReward { get{return this.total_contribution_reward;} }
                }

                [Serializable]
                public class SpecialAttackInfoData
                {
                    [SerializeField] private int[] ship_ids;
                    [SerializeField] private long end_time;
                    public int[] ShipIds { get{return this.ship_ids;} }
                    public long EndTime { get{return this.end_time;} }
                }

                [Serializable]
                public class ManualData
                {
                    [SerializeField] private int id;
                    [SerializeField] private Common.ManualData[] image_url_list;
                    public int Id { get{return this.id;} }
                    public Common.ManualData[] ImageUrlList { get{return this.image_url_list;} }
                }

                [Serializable]
                public class FriendResultData
                {
                    [SerializeField] private int request_count;
                    [SerializeField] private int get_friend_point;
                    public int RequestCount { get{return this.request_count;} }
                    public int GetFriendPoint { get{return this.get_friend_point;} }
                }

                /// <summary>
                /// Each field below is filled from the JSON key of the same name under data.
                /// JsonUtility maps by exact name, so a spelling change here silently drops that
                /// value.
                /// </summary>
                [SerializeField] private PlayerData player;
                [SerializeField] private int total_restoration_level;
                [SerializeField] private int present_count;
                [SerializeField] private int clear_achievement_count;
                [SerializeField] private int friend_request_count;
                /// <summary>
                /// These three flags are independent bools, and each stays false when its key is
                /// absent.
                /// </summary>
                [SerializeField] private bool is_pickup_shop;
                [SerializeField] private bool is_pickup_gacha;
                [SerializeField] private bool is_town_released;
                [SerializeField] private Common.BannerData[] banner_list;
                [SerializeField] private CommonHome.NewsData[] news_list;
                [SerializeField] private LoginBonusData login_bonus;
                [SerializeField] private BadgeInfoData badge_info;
                [SerializeField] private PurchasedPassData purchased_pass;
                [SerializeField] private PvpResultData pvp_result;
                [SerializeField] private CompetitionResultData competition_result;
                [SerializeField] private string[] information_messages;
                [SerializeField] private SpecialAttackInfoData special_attack_info;
                [SerializeField] private ManualData[] manual_list;
                [SerializeField] private FriendResultData friend_result;
                /// <summary>
                /// The properties below are read-only views over the serialized fields. Arrays are
                /// returned by reference, so changing an element alters the parsed response itself.
                /// </summary>
                public PlayerData Player { get{return this.player;} }
                public int TotalRestorationLevel { get{return this.total_restoration_level;} }
                public int PresentCount { get{return this.present_count;} }
                public int ClearAchievementCount { get{return this.clear_achievement_count;} }
                public int FriendRequestCount { get{return this.friend_request_count;} }
                public bool IsPickupShop { get{return this.is_pickup_shop;} }
                public bool IsPickupGacha { get{return this.is_pickup_gacha;} }
                public bool IsTownReleased { get{return this.is_town_released;} }
                public Common.BannerData[] BannerList { get{return this.banner_list;} }
                public CommonHome.NewsData[] NewsList { get{return this.news_list;} }
                public LoginBonusData LoginBonus { get{return this.login_bonus;} }
                public BadgeInfoData BadgeInfo { get{return this.badge_info;} }
                public PurchasedPassData PurchasedPass { get{return this.purchased_pass;} }
                public PvpResultData PvpResult { get{return this.pvp_result;} }
                public CompetitionResultData CompetitionResult { get{return this.competition_result;} }
                public string[] InformationMessages { get{return this.information_messages;} }
                public SpecialAttackInfoData SpecialAttackInfo { get{return this.special_attack_info;} }
                public ManualData[] ManualList { get{return this.manual_list;} }
                public FriendResultData FriendResult { get{return this.friend_result;} }
            }
        }
    }
}
