/*
 * Holds the game's master tables: stamina, ship, crew and parts rarity, ship overlimit and type
 * definitions, cap-release levels, formations, country count, material limit, shop products and
 * two shop ids. The parameterless constructor fills them with generated entries of fixed sizes,
 * while the other constructor builds them from the server's master data. Tables looked up by
 * numeric id are dictionaries, and formations can be added later through AddFormation.
 */
using System.Collections.Generic;

namespace Marine
{
    /// <summary>
    /// マスタのモデルクラス.
    /// </summary>
    public class MasterModel
    {
        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MasterModel()
        {
            // Generated sizes: six rarities shared by ship, crew and parts tables, ten ship types
            // and ten stamina entries.
            int shipRarityNum = 6;
            int shipTypeNum = 10;
            int staminaTypeNum = 10;

            StaminaMasterModeList = new Dictionary<int, StaminaMasterModel>();
            // Keys come from each new StaminaMasterModel's own Id; Dictionary.Add throws if two of
            // them share an Id.
            for (int i = 0; i < staminaTypeNum; i++) {
                StaminaMasterModel staminaMasterModel = new StaminaMasterModel();
                StaminaMasterModeList.Add(staminaMasterModel.Id, staminaMasterModel);
            }

            ShipRarityMasterModelList = new Dictionary<int, ShipRarityMasterModel>();
            // Rarity ids run 1 to 6 inclusive, not from 0.
            for (int id = 1; id <= shipRarityNum; ++id) {
                ShipRarityMasterModelList[id] = new ShipRarityMasterModel();
            }

            ShipOverlimitMasterList = new Dictionary<int, ShipOverlimitMasterModel>();
            const int OverlimitNum = 9;
            // Overlimit ids run 1 to 9.
            for (int id = 1; id < OverlimitNum + 1; id++) {
                ShipOverlimitMasterList[id] = new ShipOverlimitMasterModel();
            }

            ShipTypeMasterModelList = new Dictionary<int, ShipTypeMasterModel>();
            for (int id = 1; id <= shipTypeNum; ++id) {
                ShipTypeMasterModelList[id] = new ShipTypeMasterModel();
            }

            CrewRarityMasterModelList = new Dictionary<int, CrewRarityMasterModel>();
            for (int id = 1; id <= shipRarityNum; ++id) {
                CrewRarityMasterModelList[id] = new CrewRarityMasterModel();
            }

            PartsRarityMasterModelList = new Dictionary<int, PartsRarityMasterModel>();
            for (int id = 1; id <= shipRarityNum; ++id) {
                PartsRarityMasterModelList[id] = new PartsRarityMasterModel();
            }

            int releaseCapNum = 6;
            ReleaseShipCapLevels = new int[releaseCapNum];
            // Cap levels step by 10 from 0: 0, 10, 20, 30, 40, 50; ship, crew and parts arrays
            // hold the same values.
            for (int i = 0; i < ReleaseShipCapLevels.Length; i++) {
                ReleaseShipCapLevels[i] = i * 10;
            }

            ReleaseCrewCapLevels = new int[releaseCapNum];
            for (int i = 0; i < ReleaseCrewCapLevels.Length; i++) {
                ReleaseCrewCapLevels[i] = i * 10;
            }

            ReleasePartsCapLevels = new int[releaseCapNum];
            for (int i = 0; i < ReleasePartsCapLevels.Length; i++) {
                ReleasePartsCapLevels[i] = i * 10;
            }

            const int FormationNum = 300;
            FormationModelList = new Dictionary<int, FormationModel>();
            // 300 formations keyed by their MasterId; as with stamina, Add throws on a repeated
            // id.
            for (int i = 0; i < FormationNum; i++) {
                FormationModel formationModel = new FormationModel();
                FormationModelList.Add(formationModel.MasterId, formationModel);
            }

            // Fixed generated values: four countries and a primary material limit of 9,999,999.
            MaxCountry = 4;
            LimitPrimaryMaterial = 9999999;

            // Starts empty here, unlike the response constructor, which can leave it null.
            ShopPurchaseProductModelList = new List<ShopPurchaseProductModel>();
            // Generated shop ids 4 and 5, matching nothing in the response path.
            BaseShopId = 4;
            SoenShopId = 5;
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public MasterModel(VELBEVEX.Network.Common.MasterData data)
        {
            StaminaMasterModeList = new Dictionary<int, StaminaMasterModel>();
            // Stamina entries use Add, so a repeated Id in the response throws; the rarity,
            // overlimit and type tables below use the indexer, where a later entry with the same
            // Id replaces an earlier one.
            for (int i = 0; i < data.StaminaList.Length; i++) {
                StaminaMasterModel staminaMasterModel = new StaminaMasterModel(data.StaminaList[i]);
                StaminaMasterModeList.Add(staminaMasterModel.Id, staminaMasterModel);
            }

            ShipRarityMasterModelList = new Dictionary<int, ShipRarityMasterModel>();
            foreach (var def in data.ShipRarityList) {
                ShipRarityMasterModelList[def.Id] = new ShipRarityMasterModel(def);
            }

            ShipOverlimitMasterList = new Dictionary<int, ShipOverlimitMasterModel>();
            foreach (var def in data.ShipOverlimitList) {
                ShipOverlimitMasterList[def.Id] = new ShipOverlimitMasterModel(def);
            }

            ShipTypeMasterModelList = new Dictionary<int, ShipTypeMasterModel>();
            foreach (var def in data.ShipTypeList) {
                ShipTypeMasterModelList[def.Id] = new ShipTypeMasterModel(def);
            }

            CrewRarityMasterModelList = new Dictionary<int, CrewRarityMasterModel>();
            foreach (var def in data.CrewRarityList) {
                CrewRarityMasterModelList[def.Id] = new CrewRarityMasterModel(def);
            }

            PartsRarityMasterModelList = new Dictionary<int, PartsRarityMasterModel>();
            foreach (var def in data.PartsRarityList) {
                PartsRarityMasterModelList[def.Id] = new PartsRarityMasterModel(def);
            }

            // Each cap level array is copied into a new array, so later changes to the response
            // arrays do not reach this model, and its length follows the response rather than a
            // fixed six.
            ReleaseShipCapLevels = new int[data.ReleaseShipCapLevels.Length];
            for (int i = 0; i < ReleaseShipCapLevels.Length; i++) {
                ReleaseShipCapLevels[i] = data.ReleaseShipCapLevels[i];
            }

            ReleaseCrewCapLevels = new int[data.ReleaseCrewCapLevels.Length];
            for (int i = 0; i < ReleaseCrewCapLevels.Length; i++) {
                ReleaseCrewCapLevels[i] = data.ReleaseCrewCapLevels[i];
            }

            ReleasePartsCapLevels = new int[data.ReleasePartsCapLevels.Length];
            for (int i = 0; i < ReleasePartsCapLevels.Length; i++) {
                ReleasePartsCapLevels[i] = data.ReleasePartsCapLevels[i];
            }

            FormationModelList = new Dictionary<int, FormationModel>();
            // Formations also use Add and throw on a repeated MasterId.
            for (int i = 0; i < data.FormationList.Length; i++) {
                FormationModel formationModel = new FormationModel(data.FormationList[i]);
                FormationModelList.Add(formationModel.MasterId, formationModel);
            }

            MaxCountry = data.MaxCountry;
            LimitPrimaryMaterial = data.LimitPrimaryMaterial;

            // Without a shop product list in the response, ShopPurchaseProductModelList stays
            // null, so readers must check for null before iterating.
            if (data.ShopPurchaseProductList != null) {
                ShopPurchaseProductModelList = new List<ShopPurchaseProductModel>();
                for (int i = 0; i < data.ShopPurchaseProductList.Length; i++) {
                    ShopPurchaseProductModel shopPurchaseProductModel = new ShopPurchaseProductModel(data.ShopPurchaseProductList[i]);
                    ShopPurchaseProductModelList.Add(shopPurchaseProductModel);
                }
            }

            // Shop ids come straight from the response with no default.
            BaseShopId = data.BaseShopId;
            SoenShopId = data.SoenShopId;
        }

        /// <summary>
        /// 体力のマスタモデルリスト.
        /// </summary>
        public Dictionary<int, StaminaMasterModel> StaminaMasterModeList { get; private set; }

        /// <summary>
        /// 船のレアリティモデル.
        /// </summary>
        public Dictionary<int, ShipRarityMasterModel> ShipRarityMasterModelList { get; private set; }

        /// <summary>
        /// 船の限界超えモデルリスト.
        /// </summary>
        public Dictionary<int, ShipOverlimitMasterModel> ShipOverlimitMasterList { get; private set; }

        /// <summary>
        /// 船の種類モデル.
        /// </summary>
        public Dictionary<int, ShipTypeMasterModel> ShipTypeMasterModelList { get; private set; }

        /// <summary>
        /// 艦娘のレアリティモデル.
        /// </summary>
        public Dictionary<int, CrewRarityMasterModel> CrewRarityMasterModelList { get; private set; }

        /// <summary>
        /// 装備のレアリティモデル.
        /// </summary>
        public Dictionary<int, PartsRarityMasterModel> PartsRarityMasterModelList { get; private set; }

        /// <summary>
        /// 編成モデルリスト.
        /// </summary>
        public Dictionary<int, FormationModel> FormationModelList { get; private set; }

        /// <summary>
        /// 船の解放キャップレベル.
        /// </summary>
        public int[] ReleaseShipCapLevels { get; private set; }

        /// <summary>
        /// 艦娘の解放キャップレベル.
        /// </summary>
        public int[] ReleaseCrewCapLevels { get; private set; }

        /// <summary>
        /// 装備の解放キャップレベル.
        /// </summary>
        public int[] ReleasePartsCapLevels { get; private set; }

        /// <summary>
        /// 国の数.
        /// </summary>
        public int MaxCountry { get; private set; }

        /// <summary>
        /// 主要資材の上限値.
        /// </summary>
        public int LimitPrimaryMaterial { get; private set; }

        /// <summary>
        /// ショップの登場品一覧.
        /// </summary>
        public List<ShopPurchaseProductModel> ShopPurchaseProductModelList { get; private set; }

        /// <summary>
        /// 基地ショップの ID.
        /// </summary>
        /// <value>基地ショップの ID.</value>
        public int BaseShopId { get; private set; }

        /// <summary>
        /// 外柵ショップの ID.
        /// </summary>
        /// <value>外柵ショップの ID.</value>
        public int SoenShopId { get; private set; }

        /// <summary>
        /// 編成を開放する.
        /// </summary>
        public FormationModel AddFormation(int formationId)
        {
            // The indexer replaces any formation already stored under this id, and the stored
            // instance is returned.
            FormationModelList[formationId] = new FormationModel(formationId);
            return FormationModelList[formationId];
        }
    }
}
