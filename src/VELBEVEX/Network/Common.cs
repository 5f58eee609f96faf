/*
 * Defines the serializable data shapes for records such as owned ships, crew and parts, their
 * master templates, items, friends, stamina, banners, facility timers and master tables, all
 * nested inside Common. Each class is marked Serializable and stores its values in private
 * SerializeField fields. Unity's serializer fills those fields by name, so the snake_case field
 * names are what must match the serialized keys, and declaration order does not matter. Public
 * getter-only properties expose the fields in PascalCase, and no class here assigns its own fields
 * or has any other method. Several records nest others, such as FriendData holding a ShipData and
 * MasterData holding its own lookup tables, so one deserialization fills a whole tree.
 */
using System;
using UnityEngine;

namespace VELBEVEX.Network
{
    ///<summary>
    ///共通通信モデル
    ///<summary>
    public class Common
    {
        ///<summary>
        ///艦船データ
        ///<summary>
        [Serializable]
        public class ShipData
        {
            /// <summary>
            /// The field names master_id, unique_id, image_id, category, type, rarity, max_rarity,
            /// country_id, cost, is_own_work, flagship_skill_id, skill_list, status and aircraft
            /// also appear in ShipMasterData. The same serialized keys therefore fill either shape,
            /// and the remaining fields hold values for one owned instance.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int unique_id;
            [SerializeField] private int image_id;
            /// <summary>
            /// Unlike the int identifiers above, this is a long. Copying it into an int needs an
            /// explicit cast and loses the high bits once a value passes int.MaxValue.
            /// </summary>
            [SerializeField] private long id;
            /// <summary>
            /// No initializers are declared in these classes, so any field the serializer leaves
            /// untouched reads as 0, false or null; a missing name stays null.
            /// </summary>
            [SerializeField] private string name;
            [SerializeField] private int category;
            [SerializeField] private int type;
            [SerializeField] private int rarity;
            [SerializeField] private int max_rarity;
            [SerializeField] private int country_id;
            [SerializeField] private int level;
            [SerializeField] private int overlimit_id;
            [SerializeField] private int overlimit;
            [SerializeField] private int cost;
            [SerializeField] private bool is_lock;
            [SerializeField] private bool is_own_work;
            /// <summary>
            /// This is stored as a long like the other time fields in this file. The class does no
            /// conversion, so any date arithmetic is up to the reader.
            /// </summary>
            [SerializeField] private long get_time;
            [SerializeField] private int flagship_skill_id;
            /// <summary>
            /// The elements are ShipSkillData, which carries a per-ship level and is_unique.
            /// ShipMasterData lists ShipMasterData.SkillData instead, which lacks both fields, so
            /// the two arrays are not interchangeable.
            /// </summary>
            [SerializeField] private ShipSkillData[] skill_list;
            /// <summary>
            /// No length is fixed for status or revision_status. Indexing into them should check
            /// Length first, because a short or empty array from the serializer throws
            /// IndexOutOfRangeException.
            /// </summary>
            [SerializeField] private int[] status;
            [SerializeField] private int[] revision_status;
            /// <summary>
            /// The element type is long, matching CrewData.Id and PartsData.Id, so the values can
            /// be compared against those ids without a cast.
            /// </summary>
            [SerializeField] private long[] crew_ids;
            [SerializeField] private long[] parts_ids;
            [SerializeField] private int aircraft;
            /// <summary>
            /// Each getter returns its field directly. The class has no setters, so outside code
            /// can read these values but cannot replace them.
            /// </summary>
            public int MasterId { get{return this.master_id;} }
            public int UniqueId { get{return this.unique_id;} }
            public int ImageId { get{return this.image_id;} }
            public long Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public int Category { get{return this.category;} }
            public int Type { get{return this.type;} }
            public int Rarity { get{return this.rarity;} }
            public int MaxRarity { get{return this.max_rarity;} }
            public int CountryId { get{return this.country_id;} }
            public int Level { get{return this.level;} }
            public int OverlimitId { get{return this.overlimit_id;} }
            public int Overlimit { get{return this.overlimit;} }
            public int Cost { get{return this.cost;} }
            public bool IsLock { get{return this.is_lock;} }
            public bool IsOwnWork { get{return this.is_own_work;} }
            public long GetTime { get{return this.get_time;} }
            public int FlagshipSkillId { get{return this.flagship_skill_id;} }
            /// <summary>
            /// The array properties hand out the stored array itself, not a copy. Writing into an
            /// element through SkillList, Status, CrewIds or the others changes this record for
            /// every holder of the same object.
            /// </summary>
            public ShipSkillData[] SkillList { get{return this.skill_list;} }
            public int[] Status { get{return this.status;} }
            public int[] RevisionStatus { get{return this.revision_status;} }
            public long[] CrewIds { get{return this.crew_ids;} }
            public long[] PartsIds { get{return this.parts_ids;} }
            public int Aircraft { get{return this.aircraft;} }
        }
        ///<summary>
        ///艦船スキルデータ
        ///<summary>
        [Serializable]
        public class ShipSkillData
        {
            /// <summary>
            /// This is one skill slot on an owned ship. Beside the id and trigger_rate it keeps the
            /// current level, its ceiling max_level and is_unique, all filled independently;
            /// nothing here forces level to stay at or below max_level.
            /// </summary>
            [SerializeField] private int id;
            [SerializeField] private int level;
            [SerializeField] private int max_level;
            [SerializeField] private int trigger_rate;
            [SerializeField] private bool is_unique;
            public int Id { get{return this.id;} }
            public int Level { get{return this.level;} }
            public int MaxLevel { get{return this.max_level;} }
            public int TriggerRate { get{return this.trigger_rate;} }
            public bool IsUnique { get{return this.is_unique;} }
        }
        ///<summary>
        ///将校データ
        ///<summary>
        [Serializable]
        public class CrewData
        {
            /// <summary>
            /// The crew record follows the ShipData pattern: int master, unique and image ids, a
            /// long id, and a long get_time. Skills are held as plain ids in skill_ids rather than
            /// as skill objects, so there is no level or rate per skill here.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int unique_id;
            [SerializeField] private int image_id;
            [SerializeField] private long id;
            [SerializeField] private string name;
            [SerializeField] private int position_id;
            [SerializeField] private int rarity;
            [SerializeField] private int country_id;
            [SerializeField] private bool is_lock;
            [SerializeField] private long get_time;
            /// <summary>
            /// This holds skill ids only. Any per-skill detail must be looked up elsewhere by these
            /// ints, and a null or empty array means no entries to iterate.
            /// </summary>
            [SerializeField] private int[] skill_ids;
            [SerializeField] private int[] status;
            public int MasterId { get{return this.master_id;} }
            public int UniqueId { get{return this.unique_id;} }
            public int ImageId { get{return this.image_id;} }
            public long Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public int PositionId { get{return this.position_id;} }
            public int Rarity { get{return this.rarity;} }
            public int CountryId { get{return this.country_id;} }
            public bool IsLock { get{return this.is_lock;} }
            public long GetTime { get{return this.get_time;} }
            public int[] SkillIds { get{return this.skill_ids;} }
            public int[] Status { get{return this.status;} }
        }
        ///<summary>
        ///部品データ
        ///<summary>
        [Serializable]
        public class PartsData
        {
            /// <summary>
            /// The parts record has no unique_id, unlike ShipData and CrewData. Code that treats
            /// records generically must not expect that identifier here.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int image_id;
            [SerializeField] private long id;
            [SerializeField] private string name;
            [SerializeField] private int category;
            [SerializeField] private int type;
            [SerializeField] private int rarity;
            [SerializeField] private int country_id;
            [SerializeField] private bool is_lock;
            [SerializeField] private long get_time;
            /// <summary>
            /// Here status is declared before skill_ids, the reverse of CrewData. Because the
            /// serializer matches fields by name, the different order has no effect.
            /// </summary>
            [SerializeField] private int[] status;
            [SerializeField] private int[] skill_ids;
            public int MasterId { get{return this.master_id;} }
            public int ImageId { get{return this.image_id;} }
            public long Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public int Category { get{return this.category;} }
            public int Type { get{return this.type;} }
            public int Rarity { get{return this.rarity;} }
            public int CountryId { get{return this.country_id;} }
            public bool IsLock { get{return this.is_lock;} }
            public long GetTime { get{return this.get_time;} }
            public int[] Status { get{return this.status;} }
            public int[] SkillIds { get{return this.skill_ids;} }
        }
        ///<summary>
        ///アイテムデータ
        ///<summary>
        [Serializable]
        public class ItemData
        {
            /// <summary>
            /// An item has its own type, id, name and quantity at the top level, with further
            /// display fields grouped in the nested extension object.
            /// </summary>
            [SerializeField] private int type;
            [SerializeField] private int id;
            [SerializeField] private string name;
            [SerializeField] private int quantity;
            /// <summary>
            /// This holds a nested object rather than flat fields. Reading Extension.Rarity and
            /// similar values therefore goes through one more reference, which the reader should
            /// check before dereferencing.
            /// </summary>
            [SerializeField] private ExtensionData extension;
            ///<summary>
            ///拡張情報データ
            ///<summary>
            [Serializable]
            public class ExtensionData
            {
                /// <summary>
                /// This combines fields that sit at the top level elsewhere: position_id as in
                /// CrewData, and category and type as in PartsData and ShipData. For a given item,
                /// fields that do not apply keep their default of 0.
                /// </summary>
                [SerializeField] private int image_id;
                [SerializeField] private int rarity;
                [SerializeField] private int category;
                /// <summary>
                /// This type is separate from ItemData.type. ItemData.Type and
                /// ItemData.Extension.Type are two distinct values and are not interchangeable.
                /// </summary>
                [SerializeField] private int type;
                [SerializeField] private int position_id;
                public int ImageId { get{return this.image_id;} }
                public int Rarity { get{return this.rarity;} }
                public int Category { get{return this.category;} }
                public int Type { get{return this.type;} }
                public int PositionId { get{return this.position_id;} }
            }

            public int Type { get{return this.type;} }
            public int Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            /// <summary>
            /// Quantity is a plain int with no lower bound enforced, so the class itself accepts 0
            /// or a negative count.
            /// </summary>
            public int Quantity { get{return this.quantity;} }
            public ExtensionData Extension { get{return this.extension;} }
        }
        ///<summary>
        ///艦船マスターデータ
        ///<summary>
        [Serializable]
        public class ShipMasterData
        {
            /// <summary>
            /// The master template for a ship has no per-instance fields (id, level, overlimit,
            /// is_lock, get_time, crew_ids, parts_ids). It adds max_capability, crew_slot and
            /// parts_slot, which ShipData does not carry.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int unique_id;
            [SerializeField] private int image_id;
            [SerializeField] private int category;
            [SerializeField] private int type;
            [SerializeField] private string name;
            [SerializeField] private int rarity;
            [SerializeField] private int max_rarity;
            [SerializeField] private int country_id;
            [SerializeField] private int cost;
            [SerializeField] private bool is_own_work;
            [SerializeField] private int flagship_skill_id;
            /// <summary>
            /// Inside ShipMasterData the unqualified name SkillData resolves to the nested
            /// ShipMasterData.SkillData declared below, not to Common.ShipSkillData.
            /// </summary>
            [SerializeField] private SkillData[] skill_list;
            [SerializeField] private int[] status;
            [SerializeField] private int max_capability;
            /// <summary>
            /// crew_slot and parts_slot are plain counts. Nothing in these classes ties them to the
            /// lengths of ShipData.CrewIds or ShipData.PartsIds, so any such check belongs to the
            /// caller.
            /// </summary>
            [SerializeField] private int crew_slot;
            [SerializeField] private int parts_slot;
            [SerializeField] private int aircraft;
            ///<summary>
            ///スキルデータ
            ///<summary>
            [Serializable]
            public class SkillData
            {
                /// <summary>
                /// The master skill entry keeps only id, max_level and trigger_rate. There is no
                /// current level and no is_unique, which exist only on ShipSkillData.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int max_level;
                [SerializeField] private int trigger_rate;
                public int Id { get{return this.id;} }
                public int MaxLevel { get{return this.max_level;} }
                public int TriggerRate { get{return this.trigger_rate;} }
            }

            public int MasterId { get{return this.master_id;} }
            public int UniqueId { get{return this.unique_id;} }
            public int ImageId { get{return this.image_id;} }
            public int Category { get{return this.category;} }
            public int Type { get{return this.type;} }
            public string Name { get{return this.name;} }
            public int Rarity { get{return this.rarity;} }
            public int MaxRarity { get{return this.max_rarity;} }
            public int CountryId { get{return this.country_id;} }
            public int Cost { get{return this.cost;} }
            public bool IsOwnWork { get{return this.is_own_work;} }
            public int FlagshipSkillId { get{return this.flagship_skill_id;} }
            /// <summary>
            /// Code outside this class must name the element type as
            /// Common.ShipMasterData.SkillData, because another class named SkillData would not
            /// match.
            /// </summary>
            public SkillData[] SkillList { get{return this.skill_list;} }
            public int[] Status { get{return this.status;} }
            public int MaxCapability { get{return this.max_capability;} }
            public int CrewSlot { get{return this.crew_slot;} }
            public int PartsSlot { get{return this.parts_slot;} }
            public int Aircraft { get{return this.aircraft;} }
        }
        ///<summary>
        ///将校マスターデータ
        ///<summary>
        [Serializable]
        public class CrewMasterData
        {
            /// <summary>
            /// This is CrewData without id, unique_id, is_lock and get_time. It holds the shared
            /// template values, while per-instance state exists only on CrewData.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int image_id;
            [SerializeField] private string name;
            [SerializeField] private int position_id;
            [SerializeField] private int rarity;
            [SerializeField] private int country_id;
            [SerializeField] private int[] skill_ids;
            [SerializeField] private int[] status;
            public int MasterId { get{return this.master_id;} }
            public int ImageId { get{return this.image_id;} }
            public string Name { get{return this.name;} }
            public int PositionId { get{return this.position_id;} }
            public int Rarity { get{return this.rarity;} }
            public int CountryId { get{return this.country_id;} }
            public int[] SkillIds { get{return this.skill_ids;} }
            public int[] Status { get{return this.status;} }
        }
        ///<summary>
        ///部品マスターデータ
        ///<summary>
        [Serializable]
        public class PartsMasterData
        {
            /// <summary>
            /// This is PartsData without id, is_lock and get_time, and it likewise has no
            /// unique_id.
            /// </summary>
            [SerializeField] private int master_id;
            [SerializeField] private int image_id;
            [SerializeField] private int category;
            [SerializeField] private int type;
            [SerializeField] private string name;
            [SerializeField] private int rarity;
            [SerializeField] private int country_id;
            [SerializeField] private int[] status;
            [SerializeField] private int[] skill_ids;
            public int MasterId { get{return this.master_id;} }
            public int ImageId { get{return this.image_id;} }
            public int Category { get{return this.category;} }
            public int Type { get{return this.type;} }
            public string Name { get{return this.name;} }
            public int Rarity { get{return this.rarity;} }
            public int CountryId { get{return this.country_id;} }
            public int[] Status { get{return this.status;} }
            public int[] SkillIds { get{return this.skill_ids;} }
        }
        ///<summary>
        ///フレンドデータ
        ///<summary>
        [Serializable]
        public class FriendData
        {
            /// <summary>
            /// The friend is identified by a string code, not a numeric id, so lookups and equality
            /// checks on friends compare strings.
            /// </summary>
            [SerializeField] private string code;
            [SerializeField] private string name;
            [SerializeField] private int icon_id;
            [SerializeField] private int grade;
            [SerializeField] private int level;
            /// <summary>
            /// This is a long like the other times in this file, and the class applies no
            /// conversion.
            /// </summary>
            [SerializeField] private long login_time;
            /// <summary>
            /// This holds a complete nested ShipData, including its arrays, rather than just an id.
            /// Its array properties share the same by-reference behaviour described for ShipData.
            /// </summary>
            [SerializeField] private ShipData flagship;
            [SerializeField] private bool is_friend;
            public string Code { get{return this.code;} }
            public string Name { get{return this.name;} }
            public int IconId { get{return this.icon_id;} }
            public int Grade { get{return this.grade;} }
            public int Level { get{return this.level;} }
            public long LoginTime { get{return this.login_time;} }
            public ShipData Flagship { get{return this.flagship;} }
            public bool IsFriend { get{return this.is_friend;} }
        }
        ///<summary>
        ///スタミナデータ
        ///<summary>
        [Serializable]
        public class StaminaData
        {
            /// <summary>
            /// The player stamina entry has current_value and max_value filled independently.
            /// Nothing here clamps current_value to max_value, so a value above the maximum passes
            /// through unchanged.
            /// </summary>
            [SerializeField] private int id;
            [SerializeField] private int current_value;
            [SerializeField] private int max_value;
            /// <summary>
            /// This is a long time value. The class does not relate it to current_value; any
            /// countdown is derived by the reader.
            /// </summary>
            [SerializeField] private long complete_recovery_time;
            public int Id { get{return this.id;} }
            public int CurrentValue { get{return this.current_value;} }
            public int MaxValue { get{return this.max_value;} }
            public long CompleteRecoveryTime { get{return this.complete_recovery_time;} }
        }
        ///<summary>
        ///糧食合成データ
        ///<summary>
        [Serializable]
        public class RationRecipeData
        {
            /// <summary>
            /// need_food is a plain int; no check against available stock happens here.
            /// </summary>
            [SerializeField] private int id;
            [SerializeField] private string name;
            [SerializeField] private string description;
            [SerializeField] private int need_food;
            public int Id { get{return this.id;} }
            public string Name { get{return this.name;} }
            public string Description { get{return this.description;} }
            public int NeedFood { get{return this.need_food;} }
        }
        ///<summary>
        ///告知データ
        ///<summary>
        [Serializable]
        public class BannerData
        {
            /// <summary>
            /// image_id is a string here, unlike the int image ids on ship, crew, parts and item
            /// records. It is paired with image_hash, so code handling both kinds of image id must
            /// branch on type.
            /// </summary>
            [SerializeField] private int id;
            [SerializeField] private string image_id;
            [SerializeField] private string image_hash;
            [SerializeField] private int transition_type;
            /// <summary>
            /// transition_value is always a string whatever transition_type holds, so a caller
            /// needing a number must parse it and handle a parse failure.
            /// </summary>
            [SerializeField] private string transition_value;
            public int Id { get{return this.id;} }
            public string ImageId { get{return this.image_id;} }
            public string ImageHash { get{return this.image_hash;} }
            public int TransitionType { get{return this.transition_type;} }
            public string TransitionValue { get{return this.transition_value;} }
        }
        ///<summary>
        ///マニュアルデータ
        ///<summary>
        [Serializable]
        public class ManualData
        {
            /// <summary>
            /// This has the same string image_id and image_hash pair as BannerData but no id or
            /// transition fields.
            /// </summary>
            [SerializeField] private string image_id;
            [SerializeField] private string image_hash;
            public string ImageId { get{return this.image_id;} }
            public string ImageHash { get{return this.image_hash;} }
        }
        ///<summary>
        ///レベルアップ情報データ
        ///<summary>
        [Serializable]
        public class LevelupInfoData
        {
            /// <summary>
            /// The fields come in before/after pairs for level and stamina, plus max_fleet_cost and
            /// update_grade values that are read as they are.
            /// </summary>
            [SerializeField] private int before_level;
            [SerializeField] private int after_level;
            [SerializeField] private int max_fleet_cost;
            /// <summary>
            /// LevelupInfoData is not nested inside MasterData, so StaminaData here resolves to
            /// Common.StaminaData with current and max values, not to MasterData.StaminaData.
            /// </summary>
            [SerializeField] private StaminaData before_stamina;
            [SerializeField] private StaminaData after_stamina;
            [SerializeField] private int update_grade;
            public int BeforeLevel { get{return this.before_level;} }
            public int AfterLevel { get{return this.after_level;} }
            public int MaxFleetCost { get{return this.max_fleet_cost;} }
            public StaminaData BeforeStamina { get{return this.before_stamina;} }
            public StaminaData AfterStamina { get{return this.after_stamina;} }
            public int UpdateGrade { get{return this.update_grade;} }
        }
        ///<summary>
        ///コンテンツリミットデータ
        ///<summary>
        [Serializable]
        public class ContentsLimitData
        {
            /// <summary>
            /// All the limits here are plain ints with no relation enforced between them. For
            /// example, nothing requires ship_count to be at least assign_ship_cap.
            /// </summary>
            [SerializeField] private int fleet_count;
            [SerializeField] private int ship_count;
            [SerializeField] private int crew_count;
            [SerializeField] private int parts_count;
            [SerializeField] private int assign_ship_cap;
            [SerializeField] private int assign_crew_cap;
            [SerializeField] private int assign_parts_cap;
            [SerializeField] private int fleet_cost;
            [SerializeField] private int ship_level;
            [SerializeField] private int limit_ship_factory_count;
            [SerializeField] private int limit_parts_factory_count;
            public int FleetCount { get{return this.fleet_count;} }
            public int ShipCount { get{return this.ship_count;} }
            public int CrewCount { get{return this.crew_count;} }
            public int PartsCount { get{return this.parts_count;} }
            public int AssignShipCap { get{return this.assign_ship_cap;} }
            public int AssignCrewCap { get{return this.assign_crew_cap;} }
            public int AssignPartsCap { get{return this.assign_parts_cap;} }
            public int FleetCost { get{return this.fleet_cost;} }
            public int ShipLevel { get{return this.ship_level;} }
            public int LimitShipFactoryCount { get{return this.limit_ship_factory_count;} }
            public int LimitPartsFactoryCount { get{return this.limit_parts_factory_count;} }
        }
        ///<summary>
        ///パス情報データ
        ///<summary>
        [Serializable]
        public class PassInfoData
        {
            /// <summary>
            /// rest_date is an int, while the time fields elsewhere in this file are long, so the
            /// two should not be mixed without conversion.
            /// </summary>
            [SerializeField] private int id;
            [SerializeField] private int rest_date;
            [SerializeField] private int rest_count;
            [SerializeField] private int max_count;
            public int Id { get{return this.id;} }
            public int RestDate { get{return this.rest_date;} }
            public int RestCount { get{return this.rest_count;} }
            public int MaxCount { get{return this.max_count;} }
        }
        ///<summary>
        ///コンテンツロックデータ
        ///<summary>
        [Serializable]
        public class ContentsLockData
        {
            /// <summary>
            /// These are four independent level thresholds as ints; the class does no comparison
            /// against any player level.
            /// </summary>
            [SerializeField] private int ship_overlimit_level;
            [SerializeField] private int ship_evolution_level;
            [SerializeField] private int pvp_level;
            [SerializeField] private int guild_level;
            public int ShipOverlimitLevel { get{return this.ship_overlimit_level;} }
            public int ShipEvolutionLevel { get{return this.ship_evolution_level;} }
            public int PvpLevel { get{return this.pvp_level;} }
            public int GuildLevel { get{return this.guild_level;} }
        }
        ///<summary>
        ///完了時刻情報データ
        ///<summary>
        [Serializable]
        public class CompleteTimeInfoData
        {
            ///<summary>
            ///施設データ
            ///<summary>
            [Serializable]
            public class FacilityData
            {
                ///<summary>
                ///再建設施設データ
                ///<summary>
                [Serializable]
                public class RebuildFacilityData
                {
                    /// <summary>
                    /// The rebuild entry pairs a long complete_time with an int state.
                    /// </summary>
                    [SerializeField] private int id;
                    [SerializeField] private long complete_time;
                    [SerializeField] private int state;
                    public int Id { get{return this.id;} }
                    public long CompleteTime { get{return this.complete_time;} }
                    public int State { get{return this.state;} }
                }
                ///<summary>
                ///生産施設データ
                ///<summary>
                [Serializable]
                public class ProductionFacilityData
                {
                    /// <summary>
                    /// Unlike RebuildFacilityData, the production entry has no state field, only an
                    /// id and a long complete_time.
                    /// </summary>
                    [SerializeField] private int id;
                    [SerializeField] private long complete_time;
                    public int Id { get{return this.id;} }
                    public long CompleteTime { get{return this.complete_time;} }
                }

                /// <summary>
                /// Each FacilityData groups two lists under one town_id. A CompleteTimeInfoData can
                /// hold several towns, so completion times are found by iterating towns first and
                /// then their two lists.
                /// </summary>
                [SerializeField] private int town_id;
                [SerializeField] private RebuildFacilityData[] rebuild_facility_list;
                [SerializeField] private ProductionFacilityData[] production_facility_list;
                public int TownId { get{return this.town_id;} }
                public RebuildFacilityData[] RebuildFacilityList { get{return this.rebuild_facility_list;} }
                public ProductionFacilityData[] ProductionFacilityList { get{return this.production_facility_list;} }
            }
            ///<summary>
            ///遠征艦隊データ
            ///<summary>
            [Serializable]
            public class ExpeditionFleetData
            {
                /// <summary>
                /// fleet_id and id are both ints held side by side. They are distinct values, so
                /// matching an expedition needs the right one of the two.
                /// </summary>
                [SerializeField] private int fleet_id;
                [SerializeField] private int id;
                [SerializeField] private long complete_time;
                public int FleetId { get{return this.fleet_id;} }
                public int Id { get{return this.id;} }
                public long CompleteTime { get{return this.complete_time;} }
            }
            ///<summary>
            ///造船ドックデータ
            ///<summary>
            [Serializable]
            public class FactoryShipData
            {
                /// <summary>
                /// FactoryShipData and FactoryPartsData declare identical fields but are separate
                /// types. Their arrays cannot be assigned to each other, and shared handling needs
                /// code written against each type.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int state;
                [SerializeField] private long complete_time;
                public int Id { get{return this.id;} }
                public int State { get{return this.state;} }
                public long CompleteTime { get{return this.complete_time;} }
            }
            ///<summary>
            ///工場ドックデータ
            ///<summary>
            [Serializable]
            public class FactoryPartsData
            {
                [SerializeField] private int id;
                [SerializeField] private int state;
                [SerializeField] private long complete_time;
                public int Id { get{return this.id;} }
                public int State { get{return this.state;} }
                public long CompleteTime { get{return this.complete_time;} }
            }

            /// <summary>
            /// The completion data is split into four separate arrays, each with a long
            /// complete_time per element. Finding the earliest completion across all of them means
            /// scanning every list, including both lists nested in each FacilityData.
            /// </summary>
            [SerializeField] private FacilityData[] facility_list;
            [SerializeField] private ExpeditionFleetData[] expedition_fleet_list;
            [SerializeField] private FactoryShipData[] factory_ship_list;
            [SerializeField] private FactoryPartsData[] factory_parts_list;
            public FacilityData[] FacilityList { get{return this.facility_list;} }
            public ExpeditionFleetData[] ExpeditionFleetList { get{return this.expedition_fleet_list;} }
            public FactoryShipData[] FactoryShipList { get{return this.factory_ship_list;} }
            public FactoryPartsData[] FactoryPartsList { get{return this.factory_parts_list;} }
        }
        ///<summary>
        ///マスターデータ
        ///<summary>
        [Serializable]
        public class MasterData
        {
            ///<summary>
            ///スタミナデータ
            ///<summary>
            [Serializable]
            public class StaminaData
            {
                /// <summary>
                /// This shadows Common.StaminaData. Inside MasterData the plain name StaminaData
                /// refers to this class, which holds recovery_seconds and recovery_ingot rather
                /// than current and max values; outside code must write
                /// Common.MasterData.StaminaData.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int recovery_seconds;
                [SerializeField] private int recovery_ingot;
                public int Id { get{return this.id;} }
                public int RecoverySeconds { get{return this.recovery_seconds;} }
                public int RecoveryIngot { get{return this.recovery_ingot;} }
            }
            ///<summary>
            ///艦船レアリティデータ
            ///<summary>
            [Serializable]
            public class ShipRarityData
            {
                /// <summary>
                /// Each rarity row carries limit_level and two sell values, keyed by id; nothing
                /// here requires ids to be unique or contiguous.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int limit_level;
                [SerializeField] private int sell_currency;
                [SerializeField] private int sell_exchange_point;
                public int Id { get{return this.id;} }
                public int LimitLevel { get{return this.limit_level;} }
                public int SellCurrency { get{return this.sell_currency;} }
                public int SellExchangePoint { get{return this.sell_exchange_point;} }
            }
            ///<summary>
            ///艦船改造値データ
            ///<summary>
            [Serializable]
            public class ShipOverlimitData
            {
                /// <summary>
                /// Each row holds max_overlimit and two costs per id. These are template values,
                /// and the class does no comparison with ShipData.Overlimit.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int max_overlimit;
                [SerializeField] private int overlimit_currency;
                [SerializeField] private int overlimit_exp;
                public int Id { get{return this.id;} }
                public int MaxOverlimit { get{return this.max_overlimit;} }
                public int OverlimitCurrency { get{return this.overlimit_currency;} }
                public int OverlimitExp { get{return this.overlimit_exp;} }
            }
            ///<summary>
            ///艦船タイプデータ
            ///<summary>
            [Serializable]
            public class ShipTypeData
            {
                /// <summary>
                /// equip_parts_type is an int array of allowed part types per ship type. It may be
                /// null or empty if the serializer supplied none.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private string name;
                [SerializeField] private int[] equip_parts_type;
                public int Id { get{return this.id;} }
                public string Name { get{return this.name;} }
                public int[] EquipPartsType { get{return this.equip_parts_type;} }
            }
            ///<summary>
            ///将校レアリティデータ
            ///<summary>
            [Serializable]
            public class CrewRarityData
            {
                /// <summary>
                /// Crew and parts rarity rows each hold a single sell value beside the id.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int sell_worker;
                public int Id { get{return this.id;} }
                public int SellWorker { get{return this.sell_worker;} }
            }
            ///<summary>
            ///部品レアリティデータ
            ///<summary>
            [Serializable]
            public class PartsRarityData
            {
                [SerializeField] private int id;
                [SerializeField] private int sell_screw;
                public int Id { get{return this.id;} }
                public int SellScrew { get{return this.sell_screw;} }
            }
            ///<summary>
            ///陣形データ
            ///<summary>
            [Serializable]
            public class FormationData
            {
                /// <summary>
                /// hate_ids is an int array per formation, with no length or ordering rule enforced
                /// here.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private int[] hate_ids;
                public int Id { get{return this.id;} }
                public int[] HateIds { get{return this.hate_ids;} }
            }
            ///<summary>
            ///ショップ購入商品データ
            ///<summary>
            [Serializable]
            public class ShopPurchaseProductData
            {
                /// <summary>
                /// product_id is a string while pass_id is an int, the same type as
                /// PassInfoData.Id.
                /// </summary>
                [SerializeField] private int id;
                [SerializeField] private string product_id;
                [SerializeField] private int pass_id;
                public int Id { get{return this.id;} }
                public string ProductId { get{return this.product_id;} }
                public int PassId { get{return this.pass_id;} }
            }

            /// <summary>
            /// Because of the nested declaration above, this array holds MasterData.StaminaData
            /// elements, not Common.StaminaData.
            /// </summary>
            [SerializeField] private StaminaData[] stamina_list;
            [SerializeField] private ShipRarityData[] ship_rarity_list;
            [SerializeField] private ShipOverlimitData[] ship_overlimit_list;
            [SerializeField] private ShipTypeData[] ship_type_list;
            [SerializeField] private CrewRarityData[] crew_rarity_list;
            [SerializeField] private PartsRarityData[] parts_rarity_list;
            /// <summary>
            /// These are three separate int arrays of levels for ship, crew and parts caps. Nothing
            /// here requires equal length or sorted order, so a reader that assumes either must
            /// check it.
            /// </summary>
            [SerializeField] private int[] release_ship_cap_levels;
            [SerializeField] private int[] release_crew_cap_levels;
            [SerializeField] private int[] release_parts_cap_levels;
            [SerializeField] private FormationData[] formation_list;
            /// <summary>
            /// max_country, limit_primary_material, base_shop_id and soen_shop_id are single ints
            /// stored beside the tables and returned as they are.
            /// </summary>
            [SerializeField] private int max_country;
            [SerializeField] private int limit_primary_material;
            [SerializeField] private ShopPurchaseProductData[] shop_purchase_product_list;
            [SerializeField] private int base_shop_id;
            [SerializeField] private int soen_shop_id;
            /// <summary>
            /// StaminaList returns MasterData.StaminaData[], and like every array property here it
            /// hands out the stored array rather than a copy.
            /// </summary>
            public StaminaData[] StaminaList { get{return this.stamina_list;} }
            public ShipRarityData[] ShipRarityList { get{return this.ship_rarity_list;} }
            public ShipOverlimitData[] ShipOverlimitList { get{return this.ship_overlimit_list;} }
            public ShipTypeData[] ShipTypeList { get{return this.ship_type_list;} }
            public CrewRarityData[] CrewRarityList { get{return this.crew_rarity_list;} }
            public PartsRarityData[] PartsRarityList { get{return this.parts_rarity_list;} }
            public int[] ReleaseShipCapLevels { get{return this.release_ship_cap_levels;} }
            public int[] ReleaseCrewCapLevels { get{return this.release_crew_cap_levels;} }
            public int[] ReleasePartsCapLevels { get{return this.release_parts_cap_levels;} }
            public FormationData[] FormationList { get{return this.formation_list;} }
            public int MaxCountry { get{return this.max_country;} }
            public int LimitPrimaryMaterial { get{return this.limit_primary_material;} }
            public ShopPurchaseProductData[] ShopPurchaseProductList { get{return this.shop_purchase_product_list;} }
            public int BaseShopId { get{return this.base_shop_id;} }
            public int SoenShopId { get{return this.soen_shop_id;} }
        }
    }
}
