/*
 * Declares project-wide enums for screens, transitions, help and manual pages, stamina, item ids
 * and types, sorting, filters, parts, completion, banners and null objects. It also declares a
 * loading page record and a completion delegate. Several enums use explicit numbers that are not
 * list positions, so integer values have to match the listed ones exactly.
 */
namespace Marine
{
    public enum State
    {
        ViewerHome,   // ホーム表示
        NullPointEdit // ヌルポイント編集
    }
    public enum TransitionType
    {
        Block,
        Loading,
        Fade,
        Battle
    }
    public enum HelpWindowType
    {
        Overview,       // 概要 
        User,           // ユーザー
        Ship,           // 艦船
        Crew,           // 乗員
        Parts,          // 搭載機
        Organization,   // 編成
        Battle,         // 戦闘
        PVP,            // PVP
        Guild,          // ギルド   
        GVG,           // ギルド対抗戦
        ShipLvup,       // 艦船強化 
        CrewLvup,       // 乗員強化
        PartsLvup,      // 艦載機強化 
        Homeport,       // 母港
        Town,           // まち
        Gacha,          // ガチャ
        Achievement,    // 任務
        Friend,         // 友達
        ShopItem,       // ショップアイテム
        Other,          // その他
    }
    public enum ManualType
    {
        /// <summary>
        /// Manual pages start at 100 and skip 110 to 112 and 115 to 199, so only the listed numbers
        /// are named.
        /// </summary>
        PVP = 100,
        Tree = 101,
        Town = 102,
        Factory = 103,
        Expedition = 104,
        JobCenter = 105,
        Overlimit = 106,
        Evolution = 107,
        Skill = 108,
        Guild = 109,
        Competition = 113,
        Achievement = 114,
        Tutorial = 200,
        BattleResut = 201,
    }
    public enum StaminaType
    {
        /// <summary>
        /// Starts at 1, so a default StaminaType of 0 is not a named member.
        /// </summary>
        Story = 1,
        Pvp = 2,
        Gvg = 3,
    }

    public enum ImportantItem
    {
        /// <summary>
        /// The upper 16 bits are shared by every name in a group and the lower 16 bits count from 1
        /// within it. For example, ResourceIron is 0x00070001, and (int)ResourceIron &gt;&gt; 16
        /// gives 7, the same number as ItemType.Resource.
        /// </summary>
        CurrencyMoney = 0x00010001,
        CurrencyExchange = 0x00010002,
        CurrencyFriend = 0x00010003,
        CurrencyGuild = 0x00010004,
        IngotFree = 0x00020001,
        IngotPay = 0x00020002,
        IngotTotal = 0x00020003,
        ResourceIron = 0x00070001,
        ResourceWood = 0x00070002,
        ResourceGom = 0x00070003,
        ResourceRation = 0x00070004,
        ResourceWorker = 0x00070005,
        ResourceScrew = 0x00070006,
        TicketFactoryReady = 0x000e0001,
        TicketBuilding1 = 0x000e0002,
        TicketBuilding2 = 0x000e0003,
        TicketBuilding3 = 0x000e0004,
        TicketRetry = 0x000e0005,
        TicketJobUpdate = 0x000e0006,
        GachaTicketBronze = 0x000F0001,
        GachaTicketSilver = 0x000F0002,
        GachaTicketGold = 0x000F0003,
        GachaTicketBronzeEvent = 0x000F0004,
        GachaTicketSilverEvent = 0x000F0005,
        UsableStoryStaminaTicketHalf = 0x000D0001,
        UsableStoryStaminaTicketAll = 0x000D0002,
        UsablePvPStaminaTicket = 0x000D0003,
        StaminaStory = 0x00060001,
        StaminaPvP = 0x00060002
    }

    public enum ItemType
    {
        /// <summary>
        /// Currency is pinned to 1 and later members count on from it, so Resource is 7 and
        /// GachaTicket is 15.
        /// </summary>
        None = 0,
        Currency = 1,
        Ingot,
        Ship,
        Crew,
        Parts,
        Stamina,
        Resource,
        Exp,
        Enhance,
        SkillEnhance,
        ShipBlueprint,
        PartsBlueprint,
        Usable,
        Special,
        GachaTicket,
        ShipSkillMastery,
        Recipe,
        EventPoint,
    }
    public enum SortType
    {
        /// <summary>
        /// Numbered by position from 0, so Attack is 12; inserting a member in the middle renumbers
        /// every member after it.
        /// </summary>
        Rarity = 0,
        Level,
        Cost,
        GetTime,
        Capability,
        OverLimit,
        ShipCategory,
        CrewPosition,
        PartsType,
        ID,
        Belong,
        Durability,
        Attack,
    }
    public enum SortingOrderType
    {
        Ascending,  // 昇順
        Descending, // 降順
    }
    public enum SortingBelongType
    {
        /// <summary>
        /// None is 0, so an unset SortingBelongType field holds None.
        /// </summary>
        None,
        Ascending,  // 味方優先
        Descending, // 敵優先
    }
    public enum TimeStringType
    {
        Days = 0,
        Hours,
        Minutes,
        Seconds
    }

    /// <summary>
    /// Serializable so Unity can show and save it in the inspector; TextArea gives Description an
    /// edit box of 3 to 999 lines.
    /// </summary>
    [System.Serializable]
    public struct LoadingPageData
    {
        public UnityEngine.Sprite ShipIcon;
        public UnityEngine.Sprite NameImage;
        [UnityEngine.TextArea(3, 999)]
        public string Description;
    }

    public enum FilterType
    {
        Country,
        Type,
        Rarity,
    }

    public enum PartsType
    {
        /// <summary>
        /// Only 9 and 10 are named; any other number cast to PartsType has no name.
        /// </summary>
        AircraftFighter = 9,
        AircraftBomber = 10
    }

    public enum CompleteType
    {
        None = 0,
        Stamina,
        FactoryShip,
        FactoryParts,
        TownRebuild,
        Facility,
        Expedition
    }
    public enum BannerTransitionType
    {
        None,
        Webview,
        OpenURL,
        SceneChange,
        Shop,
        Event,
        Gacha
    }

    public enum NullObjectType
    {
        /// <summary>
        /// CDE is 0 and the rest follow by position, so CCAM is 5.
        /// </summary>
        CDE = 0,
        BDE,
        RDE,
        AP,     //アーマメントポイント
        CAM,    // 通常カメラ用
        CCAM,    //クリップカメラ用
    }

    public delegate void ConnectCompletedDelegate(); // 汎用通信完了デリゲート
}
