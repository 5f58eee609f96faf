/*
 * Adds to the shared ship master data the values a pickup ship shows at its highest rarity: its
 * capability cap, its flagship skill and its skill list.
 */
using System.Linq;
using static VELBEVEX.Network.CommonGacha;

namespace Marine.Menu.Gacha
{
    public class GachaShipMasterModel : ShipMasterModel
    {
        public GachaShipMasterModel()
        {
        }

        /// <summary>
        /// Only this constructor sets MaxRarityParam; the parameterless one leaves it null.
        /// </summary>
        public GachaShipMasterModel(GachaData.PickupShipData data) : base(data)
        {
            MaxRarityParam = new MaxRarityParam(data.MaxRarityParam);
        }
        public MaxRarityParam MaxRarityParam { get; private set; }
    }

    public class MaxRarityParam
    {
        public MaxRarityParam(GachaData.PickupShipData.MaxRarityParamData data)
        {
            MaxCapability = data.MaxCapability;
            FlagshipSkill = new SkillModel(data.FlagshipSkillId);

            // SkillList stays null, not empty, when the response has no skill list.
            if (data.SkillList != null)
            {
                SkillList = (from skillData in data.SkillList select new SkillModel(skillData.Id)).ToArray();
            }
        }

        public int MaxCapability { get; private set; }
        public SkillModel FlagshipSkill { get; private set; }
        public SkillModel[] SkillList { get; private set; }
    }

}
