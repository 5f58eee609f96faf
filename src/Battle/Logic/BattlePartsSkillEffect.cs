/*
 * Stores one part skill effect's category, part type, effect type and value, passing each through
 * BattleLogicMasterModel.GetXor when stored and again on every read.
 */
namespace Marine.Battle.Logic
{
	public class BattlePartsSkillEffect
	{
		public BattlePartsSkillEffect(int partsCategory, int partsType, int effectType, int effectValue)
		{
			this.partsCategory = BattleLogicMasterModel.GetXor(partsCategory);
			this.partsType = BattleLogicMasterModel.GetXor(partsType);
			this.effectValue = BattleLogicMasterModel.GetXor(effectValue);
			this.effectType = BattleLogicMasterModel.GetXor(effectType);
		}

		public int PartsCategory
		{
			get { return BattleLogicMasterModel.GetXor(partsCategory); }
		}

		public int PartsType
		{
			get { return BattleLogicMasterModel.GetXor(partsType); }
		}

		public int EffectValue
		{
			get { return BattleLogicMasterModel.GetXor(effectValue); }
		}

		public int EffectType
		{
			get { return BattleLogicMasterModel.GetXor(effectType); }
		}

		/// <summary>
		/// These fields hold GetXor results, not the constructor arguments, so read them only
		/// through the properties.
		/// </summary>
		private int partsCategory;
		private int partsType;
		private int effectValue;
		private int effectType;
	}
}
