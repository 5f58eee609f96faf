/*
 * Represents one item held or granted in the game: its type, id, name, count, expiry, display
 * order, optional extension data and a cached icon. Each constructor fills these from a different
 * server response or from plain values, most of them through SetCommonItemData, which also
 * resolves the icon through GetIconData. GetIconData picks a skill book icon, a blueprint icon
 * indexed by rarity and category, or the generic icon from the game's basic assets. The
 * parameterless constructor generates values from a static counter shared by every instance.
 */
using UnityEngine;

namespace Marine
{
    /// <summary>
    /// アイテムのモデルクラス.
    /// </summary>
    public class ItemModel
    {
        /// <summary>
        /// Shared by all ItemModel instances and advanced only by the parameterless constructor, so
        /// each generated item gets its own Type, Id, name, limit time and display order.
        /// </summary>
        private static int debugId = 0;

        /// <summary>
        /// Extra attributes sent with some items; GetIconData reads Rarity and Category for
        /// blueprints, LoadIcon reads ImageId for ships, crew and parts, and GetTypeName reads
        /// Category or PositionId.
        /// </summary>
        public class Extension
        {
            public Extension()
            {
                ImageId = 1000;
                Rarity = 3;
                Category = 2;
                Type = 3;
                PositionId = 1;
            }

            /// <summary>
            /// Copies each field of the response's extension block; SetCommonItemData calls this
            /// only when that block is not null.
            /// </summary>
            public Extension(VELBEVEX.Network.Common.ItemData.ExtensionData data)
            {
                ImageId = data.ImageId;
                Rarity = data.Rarity;
                Category = data.Category;
                Type = data.Type;
                PositionId = data.PositionId;
            }

            /// <summary>
            /// 画像ID.
            /// </summary>
            public int ImageId { get; private set; }

            /// <summary>
            /// レア度.
            /// </summary>
            public int Rarity { get; private set; }

            /// <summary>
            /// 系統.
            /// </summary>
            public int Category { get; private set; }

            /// <summary>
            /// タイプ.
            /// </summary>
            public int Type { get; private set; }

            /// <summary>
            /// 配置.
            /// </summary>
            public int PositionId { get; private set; }
        }


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ItemModel()
        {
            debugId++;
            // The ItemType name count minus one is the cycle length. With a cycle of 4, debugId 1
            // to 5 gives Type 2, 3, 4, 1, 2 and Id 1, 1, 1, 1, 2, so Type stays in 1..cycle and Id
            // rises once per full cycle, wrapping after 50.
            int itemTypeNum = System.Enum.GetNames(typeof(ItemType)).Length - 1;
            Type = (debugId % itemTypeNum) + 1;
            Id = ((debugId - 1) / itemTypeNum % 50) + 1;
            Name = "Item" + debugId;
            Quantity = 3;
            LimitTime = 100 * debugId;
            // Later items get a smaller display order, e.g. the 3rd gets 997.
            DisplayOrder = 1000 - debugId;
            icon = GetIconData(Type, Id, Ex);
            Description = string.Empty;
            Ex = new Extension();
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="data">応答データ.</param>
        public ItemModel(VELBEVEX.Network.Common.ItemData data)
        {
            // A Type of 0 marks an empty entry; returning leaves every property at its default
            // (Type 0, null Name, null Ex), which IsInvalid reports as invalid.
            if (data.Type == 0) {
                return;
            }

            SetCommonItemData(data);
        }


        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="data">応答データ.</param>
        public ItemModel(VELBEVEX.Network.Item.ResponseBody.BasicData.ItemData data)
        {
            // Also takes the limit time and display order that only item box entries carry.
            SetItemBoxData(data);
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="data">応答データ.</param>
        public ItemModel(VELBEVEX.Network.PurchaseVipList.ResponseBody.BasicData.VipData.RankupPresentData data)
        {
            // The reward payload is accepted as Common.ItemData, then its ship, crew and parts
            // master blocks are wrapped as models; a parts master id of 0 leaves PartsModel at its
            // defaults.
            SetCommonItemData(data);
            ShipModel = new ShipModel(new ShipMasterModel(data.ShipInfo));
            CrewModel = new CrewModel(new CrewMasterModel(data.CrewInfo));
            PartsModel = new PartsModel(new PartsMasterModel(data.PartsInfo));
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="data">応答データ.</param>
        public ItemModel(VELBEVEX.Network.PvpPointReward.ResponseBody.BasicData.RewardData.ItemData data)
        {
            SetCommonItemData(data);
            ShipModel = new ShipModel(new ShipMasterModel(data.ShipInfo));
            CrewModel = new CrewModel(new CrewMasterModel(data.CrewInfo));
            PartsModel = new PartsModel(new PartsMasterModel(data.PartsInfo));
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="data">応答データ.</param>
        public ItemModel(VELBEVEX.Network.PvpRankingReward.ResponseBody.BasicData.RewardData.ItemData data)
        {
            SetCommonItemData(data);
            ShipModel = new ShipModel(new ShipMasterModel(data.ShipInfo));
            CrewModel = new CrewModel(new CrewMasterModel(data.CrewInfo));
            PartsModel = new PartsModel(new PartsMasterModel(data.PartsInfo));
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ItemModel(int type, int id, int quantity, string name = null)
        {
            // No extension is set, so blueprint types get the generic asset icon; a null name
            // becomes "none" and LimitTime and DisplayOrder stay 0.
            Type = type;
            Id = id;
            Quantity = quantity;
            Name = name != null ? name : "none";
            icon = ItemModel.GetIconData(Type, Id);
            Description = string.Empty;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public ItemModel(ItemModel data, int quantity)
        {
            // Copies another item with a new count. Ex is the same Extension object as the source,
            // ship, crew and parts models are not copied, and the icon is looked up again, so one
            // set through SetItemIconData on the source is not carried over.
            Type = data.Type;
            Id = data.Id;
            Quantity = quantity;
            Name = data.Name;
            LimitTime = data.LimitTime;
            DisplayOrder = data.DisplayOrder;
            Description = data.Description;
            Ex = data.Ex;
            icon = GetIconData(Type, Id, Ex);
        }

        /// <summary>
        /// アイテム種類.
        /// </summary>
        public int Type { get; private set; }

        /// <summary>
        /// アイテムID.
        /// </summary>
        public int Id { get; private set; }

        /// <summary>
        /// 名前.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// アイテム個数.
        /// </summary>
        public int Quantity { get; private set; }

        /// <summary>
        /// 有効期限.
        /// </summary>
        public long LimitTime { get; private set; }

        /// <summary>
        /// 表示順序.
        /// </summary>
        public int DisplayOrder { get; private set; }

        /// <summary>
        /// 説明文.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// 拡張情報.
        /// </summary>
        public Extension Ex { get; private set; }

        /// <summary>
        /// 船モデル.
        /// </summary>
        public ShipModel ShipModel { get; private set; }

        /// <summary>
        /// 艦娘モデル.
        /// </summary>
        public CrewModel CrewModel { get; private set; }

        /// <summary>
        /// 装備モデル.
        /// </summary>
        public PartsModel PartsModel { get; private set; }

        /// <summary>
        /// アイコンデータ.
        /// </summary>
        private ItemIconData icon;

        /// <summary>
        /// アイコンデータ拡張.
        /// </summary>
        private Sprite iconEx;

        /// <summary>
        /// スプライト取得
        /// </summary>
        public Sprite Icon
        {
            get {
                // An extension sprite wins when present; otherwise the cached icon data's sprite
                // is returned.
                return iconEx != null ? iconEx : icon.Icon;
            }
        }

        /// <summary>
        /// 説明文が空か判定する.
        /// </summary>
        public bool IsDescriptionEmpty
        {
            // A null Description, as left by the Type 0 response path, counts as not empty.
            get { return Description == string.Empty; }
        }

        /// <summary>
        /// LH.Network.Common.ItemDataの内容を設定.
        /// </summary>
        /// <param name="data">対象の値.</param>
        public void SetCommonItemData(VELBEVEX.Network.Common.ItemData data)
        {
            // Overwrites the core fields; SetItemBoxData sets LimitTime and DisplayOrder
            // afterwards.
            Type = data.Type;
            Id = data.Id;
            Name = data.Name;
            Quantity = data.Quantity;

            // A missing extension leaves Ex as it was, null on a new item.
            if (data.Extension != null) {
                Ex = new Extension(data.Extension);
            }
            // Runs after Ex is set so blueprints can use its rarity and category.
            icon = ItemModel.GetIconData(Type, Id, Ex);
            // Reset on every call, so SetDescription must come after this.
            Description = string.Empty;
        }

        /// <summary>
        /// LH.Network.Item.ResponseBody.BasicData.ItemDataの内容を設定.
        /// </summary>
        /// <param name="data">対象の値.</param>
        public void SetItemBoxData(VELBEVEX.Network.Item.ResponseBody.BasicData.ItemData data)
        {
            SetCommonItemData(data);
            LimitTime = data.LimitTime;
            DisplayOrder = data.DisplayOrder;
        }

        /// <summary>
        /// アイコンデータを取得する.
        /// </summary>
        public static ItemIconData GetIconData(int type, int id, Extension ex = null)
        {
            // Skill books use the BookIcon of the skill resource for the item id; blueprints use
            // GetBlueprintIconData when extension data exists; every other case, including
            // blueprints without extension, falls back to the basic assets lookup by type and id.
            switch ((ItemType)type) {
                case ItemType.ShipSkillMastery:
                    SkillResource skillModel = SkillModel.GetSkillResource(id);
                    return new ItemIconData(skillModel.BookIcon);
                case ItemType.ShipBlueprint:
                case ItemType.PartsBlueprint:
                    if (ex != null) {
                        return ItemModel.GetBlueprintIconData(type, ex.Rarity, ex.Category);
                    } else {
                        break;
                    }
            }

            return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetItemIcon(type, id);
        }

        /// <summary>
        /// ブループリントのアイコンデータを取得.
        /// </summary>
        public static ItemIconData GetBlueprintIconData(int type, int rarity, int category)
        {
            // Each category owns six icon slots and rarity picks one: category 2, rarity 3 gives
            // (2 - 1) * 6 + 3 = 9, so category 1 uses 1 to 6 and category 2 uses 7 to 12.
            int i = (category - 1) * 6 + rarity;
            return SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.GetItemIcon(type, i);
        }

        /// <summary>
        /// アイコン読み込み.
        /// </summary>
        public void LoadIcon(GameObject obj, System.Action<Sprite> completedEvent)
        {
            // Ships, crew and parts load through IconLoader by the extension image id; every other
            // type passes the cached Icon to the callback before returning.
            switch ((ItemType)Type) {
                case ItemType.Ship:
                    IconLoader.LoadShipIconSmall(obj, Ex.ImageId, (Sprite sp) => {
                        completedEvent(sp);
                    });
                    break;
                case ItemType.Crew:
                    IconLoader.LoadCrewIconMiddle(obj, Ex.ImageId, (Sprite sp) => {
                        completedEvent(sp);
                    });
                    break;
                case ItemType.Parts:
                    IconLoader.LoadPartsIconMiddle(obj, Ex.ImageId, (Sprite sp) => {
                        completedEvent(sp);
                    });
                    break;
                default:
                    completedEvent(Icon);
                    break;
            }
        }

        /// <summary>
        /// 消費する.
        /// </summary>
        public void Consume(int quantity)
        {
            // Clamps at zero, e.g. 3 minus 5 gives 0, not -2; a negative amount raises the count.
            Quantity -= quantity;
            Quantity = Mathf.Max(0, Quantity);
        }

        /// <summary>
        /// 個数を設定する.
        /// </summary>
        public void SetQuantity(int quantity)
        {
            Quantity = quantity;
        }

        /// <summary>
        /// 説明文を設定する.
        /// </summary>
        public void SetDescription(string description)
        {
            Description = description;
        }

        /// <summary>
        /// アイテムアイコンデータ(Sprite & Effect)を設定する.
        /// </summary>
        public void SetItemIconData(ItemIconData data)
        {
            icon = data;
        }

        /// <summary>
        /// 種類名を取得する.
        /// </summary>
        /// <returns>種類名.</returns>
        public string GetTypeName()
        {
            // Ships and parts get their category name and crew their position name in front of
            // Name, joined by a space; other types return Name alone.
            switch ((ItemType)Type) {
                case ItemType.Ship:
                    return string.Format("{0} {1}", SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(Ex.Category).Name, Name);
                case ItemType.Crew:
                    return string.Format("{0} {1}", SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Crew.GetPosition(Ex.PositionId).Name, Name);
                case ItemType.Parts:
                    return string.Format("{0} {1}", SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Parts.GetCategory(Ex.Category).Name, Name);
            }

            return Name;
        }

        /// <summary>
        /// 無効なアイテムか.
        /// </summary>
        public static bool IsInvalid(int type, int id)
        {
            // Either a zero type or a zero id makes the item invalid.
            return type == 0 ||
                   id == 0;
        }
    }
}
