/*
 * Holds the fixed definition of one equipment piece: ids, category, type, name, rarity, country,
 * status and skills. It is built either from a static counter or from server master data, and
 * PartsModel and ItemModel build parts models from it.
 */
using System.Linq;

namespace Marine
{
    /// <summary>
    /// 装備のマスタモデルクラス.
    /// </summary>
    public class PartsMasterModel
    {
        /// <summary>
        /// Shared by every instance and advanced only by the parameterless constructor.
        /// </summary>
        private static int debugId = 0;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsMasterModel()
        {
            debugId++;
            MasterId = debugId;
            ImageId = debugId;
            // Category and type cycle through 1 to 5, e.g. the 7th instance gets 7 % 5 + 1 = 3 for
            // both.
            Category = debugId % 5 + 1;
            Type = debugId  % 5 + 1;
            Name = "Parts" + debugId.ToString();
            Rarity = 3;
            CountryId = 2;
            Status = new StatusModel(100);
            SkillIds = new int[] { 1 };
            // One SkillModel per skill id, in the same order.
            SkillModels = SkillIds.Select(x => new SkillModel(x)).ToArray();
        }

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public PartsMasterModel(VELBEVEX.Network.Common.PartsMasterData data)
        {
            // A master id of 0 marks an empty entry; returning leaves Status, SkillIds and
            // SkillModels null and every number 0.
            if (data.MasterId == 0) { return; }
            MasterId = data.MasterId;
            ImageId = data.ImageId;
            Category = data.Category;
            Type = data.Type;
            Name = data.Name;
            Rarity = data.Rarity;
            CountryId = data.CountryId;
            Status = new StatusModel(data.Status);
            // Keeps the response's array itself rather than a copy.
            SkillIds = data.SkillIds;
            SkillModels = data.SkillIds.Select(x => new SkillModel(x)).ToArray();
        }

        /// <summary>
        /// マスタID.
        /// </summary>
        public int MasterId { get; private set; }

        /// <summary>
        /// 画像ID.
        /// </summary>
        public int ImageId { get; private set; }

        /// <summary>
        /// カテゴリ.
        /// </summary>
        public int Category { get; private set; }

        /// <summary>
        /// タイプ.
        /// </summary>
        public int Type { get; private set; }

        /// <summary>
        /// 名前.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// レアリティ.
        /// </summary>
        public int Rarity { get; private set; }

        /// <summary>
        /// 国.
        /// </summary>
        public int CountryId { get; private set; }

        /// <summary>
        /// ステータス.
        /// </summary>
        public StatusModel Status { get; private set; }

        /// <summary>
        /// スキルID.
        /// </summary>
        public int[] SkillIds { get; private set; }

        /// <summary>
        /// スキルモデル.
        /// </summary>
        public SkillModel[] SkillModels { get; private set; }
    }
}
