/*
 * Holds the battle master tables in one instance: crew, parts, parts skills, ship and crew skills,
 * and the hate, attack, damage, hit-rate and status-ailment correction rows. A loader fills it.
 * SetMasterDataFromMock uses spreadsheet-style rows and SetMasterDataFromAPI uses the network
 * master payload; both clear IsDataLoadRequired, and Clear sets it again and empties the lists.
 * Every int field in the nested row classes is stored XORed with one static key, and its getter
 * XORs it again, so callers read the values as they arrived. The lookup helpers search these lists
 * by id, category or country, and chain parts to parts skills to per-effect records.
 */
using System.Collections.Generic;
using System.Linq;

namespace Marine.Battle.Logic
{
	/// <summary>
	/// PartsMaster.SetPartsSkillList reads the tables back through
	/// SingletonClass&lt;BattleLogicMasterModel&gt;.Instance, so it only sees data loaded into that
	/// instance.
	/// </summary>
	public class BattleLogicMasterModel : SingletonClass<BattleLogicMasterModel>
	{
		#region variable

		/// <summary>
		/// The key is static, so one key serves every row of every nested class. Because (v ^ k) ^
		/// k == v, the same GetXor call both encodes a value on store and decodes it on read.
		/// Changing the key after rows are built would make their stored fields decode to different
		/// values.
		/// </summary>
		private static int xorKey = 9875327;
		/// <summary>
		/// Stored plain, unlike the row fields. It is 0 until a loader runs; the mock loader then
		/// sets a fixed value and the API loader sets the payload's value.
		/// </summary>
		private int criticalDamageRate = 0;

		#endregion

		#region data

		/// <summary>
		/// One crew row. IsPlayer is true for both player-data constructors and false for the NPC
		/// one, and the API loader keeps both kinds in the same list.
		/// </summary>
		public class CrewMaster
		{
			private bool isPlayer = false;
			private string name;
			private int masterId;
			private int imageId;
			private int countryId;
			private int voiceType;
			
			/// <summary>
			/// Spreadsheet-row constructor used by SetMasterDataFromMock. Name is kept as given and
			/// each int column is stored XORed.
			/// </summary>
			public CrewMaster(BattleCrewMasterData.Param data)
			{
				isPlayer  = true;
				masterId  = GetXor(data.MasterId);
				imageId   = GetXor(data.ImageId);
				name      = data.Name;
				countryId = GetXor(data.CountryId);
				voiceType = GetXor(data.VoiceType);
			}

			/// <summary>
			/// Network player-crew constructor. It has the same field mapping as the spreadsheet
			/// one, with isPlayer true.
			/// </summary>
			public CrewMaster(VELBEVEX.Network.CommonBattle.CrewMasterData data)
			{
				isPlayer = true;
				masterId = GetXor(data.MasterId);
				imageId = GetXor(data.ImageId);
				name = data.Name;
				countryId = GetXor(data.CountryId);
				voiceType = GetXor(data.VoiceType);
			}

			/// <summary>
			/// NPC variant with the same mapping apart from isPlayer being false, so IsPlayer is
			/// the only way to tell NPC crew apart from player crew.
			/// </summary>
			public CrewMaster(VELBEVEX.Network.CommonBattle.NpcCrewMasterData data)
			{
				isPlayer = false;
				masterId = GetXor(data.MasterId);
				imageId = GetXor(data.ImageId);
				name = data.Name;
				countryId = GetXor(data.CountryId);
				voiceType = GetXor(data.VoiceType);
			}

			public bool IsPlayer
			{
				get{ return isPlayer; }
			}

			public string Name
			{
				get{ return name; }
			}
			
			/// <summary>
			/// Each int getter XORs the stored value back. For example, a MasterId of 5 is held as
			/// 5 ^ xorKey and returned as 5.
			/// </summary>
			public int MasterId
			{
				get{ return GetXor(masterId); }
			}
			
			public int ImageId
			{
				get{ return GetXor(imageId); }
			}
			
			public int CountryId
			{
				get{ return GetXor(countryId); }
			}
			
			public int VoiceType
			{
				get{ return GetXor(voiceType); }
			}
		}

		/// <summary>
		/// One parts row with up to four skill ids. For SetPartsSkillList, a skill id of 0 or less
		/// marks an empty slot.
		/// </summary>
		public class PartsMaster
		{
			private bool isPlayer = false;
			private int masterId = 0;
			private int category = 0;
			private int type = 0;
			private int countryId = 0;
			private int airplaneType = 0;
			
			private int skillId1 = 0;
			private int skillId2 = 0;
			private int skillId3 = 0;
			private int skillId4 = 0;

			/// <summary>
			/// Stays null until SetPartsSkillList runs, so PartsSkillMasterList returns null for
			/// parts that were never prepared.
			/// </summary>
			private List<PartsSkillMaster> partsSkillMasterList = null;

			/// <summary>
			/// Network player-parts constructor. Each int column is stored XORed, and airplaneType
			/// is derived from the part type rather than read from the payload.
			/// </summary>
			public PartsMaster(VELBEVEX.Network.CommonBattle.PartsMasterData data)
			{
				isPlayer = true;
				masterId = GetXor(data.MasterId);
				category = GetXor(data.CategoryId);
				type = GetXor(data.TypeId);
				countryId = GetXor(data.CountryId);
				skillId1 = GetXor(data.SkillId1);
				skillId2 = GetXor(data.SkillId2);
				skillId3 = GetXor(data.SkillId3);
				skillId4 = GetXor(data.SkillId4);
				// Reads the Type property, which decodes the type field assigned above. This line
				// must therefore stay after that assignment. The returned airplane type is then
				// XORed again for storage.
				airplaneType = GetXor(BattleLogicPartsManager.GetAirplaneType(Type));
			}

			public PartsMaster(VELBEVEX.Network.CommonBattle.NpcPartsMasterData data)
			{
				isPlayer = false;
				masterId = GetXor(data.MasterId);
				category = GetXor(data.CategoryId);
				type = GetXor(data.TypeId);
				countryId = GetXor(data.CountryId);
				skillId1 = GetXor(data.SkillId1);
				skillId2 = GetXor(data.SkillId2);
				skillId3 = GetXor(data.SkillId3);
				skillId4 = GetXor(data.SkillId4);
				// Depends on type being assigned first, exactly as in the player constructor.
				airplaneType = GetXor(BattleLogicPartsManager.GetAirplaneType(Type));
			}

			public bool IsPlayer
			{
				get{ return isPlayer; }
			}
			
			public int MasterId
			{
				get{ return GetXor(masterId); }
			}
			
			public int Category
			{
				get{ return GetXor(category); }
			}
			
			public int Type
			{
				get{ return GetXor(type); }
			}
			
			public int CountryId
			{
				get{ return GetXor(countryId); }
			}
			
			public int AirplaneType
			{
				get{ return GetXor(airplaneType); }
			}
			
			public int SkillId1
			{
				get{ return GetXor(skillId1); }
			}
			
			public int SkillId2
			{
				get{ return GetXor(skillId2); }
			}
			
			public int SkillId3
			{
				get{ return GetXor(skillId3); }
			}
			
			public int SkillId4
			{
				get{ return GetXor(skillId4); }
			}

			public List<PartsSkillMaster> PartsSkillMasterList
			{
				get{ return partsSkillMasterList; }
			}

			/// <summary>
			/// Rebuilds the list on every call from the parts-skill table, so SetMasterDataFromAPI
			/// must have filled that table first. Slots with an id of 0 or less are skipped; for
			/// example, ids 10, 0, 12, 0 lead to two lookups. A positive id with no matching row
			/// still adds the null that FirstOrDefault returns.
			/// </summary>
			public void SetPartsSkillList()
			{
				partsSkillMasterList = new List<PartsSkillMaster>();
				if (SkillId1 > 0) partsSkillMasterList.Add(SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterById(SkillId1));
				if (SkillId2 > 0) partsSkillMasterList.Add(SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterById(SkillId2));
				if (SkillId3 > 0) partsSkillMasterList.Add(SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterById(SkillId3));
				if (SkillId4 > 0) partsSkillMasterList.Add(SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterById(SkillId4));
			}

			/// <summary>
			/// Debug text built from decoded values. For example, id 101, category 2, type 3 and
			/// country 1 give "-Parts:101,2,3,1".
			/// </summary>
			public override string ToString()
			{
				return string.Format("-Parts:{0},{1},{2},{3}",
				                     MasterId,
				                     Category,
				                     Type,
				                     CountryId);
			}
		}
		
		/// <summary>
		/// One parts-skill row with up to three effect type/value pairs. PartsCategory and
		/// PartsType do not come from the payload; SetPartsCategoryAndType stamps them later.
		/// </summary>
		public class PartsSkillMaster
		{
			private int masterId = 0;
			private int effectValue1 = 0;
			private int effectType1 = 0;
			private int effectValue2 = 0;
			private int effectType2 = 0;
			private int effectValue3 = 0;
			private int effectType3 = 0;

			private int partsCategory = 0;
			private int partsType = 0;

			/// <summary>
			/// Only the id and the three effect pairs come from the payload; the parts category and
			/// type fields are left for SetPartsCategoryAndType.
			/// </summary>
			public PartsSkillMaster(VELBEVEX.Network.CommonBattle.PartsSkillMasterData data)
			{
				masterId = GetXor(data.MasterId);
				effectValue1 = GetXor(data.EffectValue1);
				effectType1 = GetXor(data.EffectType1);
				effectValue2 = GetXor(data.EffectValue2);
				effectType2 = GetXor(data.EffectType2);
				effectValue3 = GetXor(data.EffectValue3);
				effectType3 = GetXor(data.EffectType3);
			}

			public int MasterId
			{
				get{ return GetXor(masterId); }
			}

			public int EffectValue1
			{
				get{ return GetXor(effectValue1); }
			}
			
			public int EffectType1
			{
				get{ return GetXor(effectType1); }
			}
			
			public int EffectValue2
			{
				get{ return GetXor(effectValue2); }
			}
			
			public int EffectType2
			{
				get{ return GetXor(effectType2); }
			}
			
			public int EffectValue3
			{
				get{ return GetXor(effectValue3); }
			}
			
			public int EffectType3
			{
				get{ return GetXor(effectType3); }
			}

			public int PartsCategory
			{
				get{ return GetXor(partsCategory); }
			}

			public int PartsType
			{
				get{ return GetXor(partsType); }
			}

			/// <summary>
			/// Takes plain values and stores them XORed like the other fields.
			/// GetPartsSkillMasterListByPartsMasterList calls it with the owning parts' category
			/// and type, overwriting any earlier stamp.
			/// </summary>
			public void SetPartsCategoryAndType(int category, int type)
			{
				partsCategory = GetXor(category);
				partsType = GetXor(type);
			}

			/// <summary>
			/// Debug text that includes only the id and the first effect pair.
			/// </summary>
			public override string ToString()
			{
				return string.Format("--PartsSkill:{0},{1},{2}",
				                     MasterId,
				                     EffectValue1,
				                     EffectType1);
			}
		}

		/// <summary>
		/// One attack-skill row for ships, with a main effect, two optional effects that each have
		/// their own trigger rate and icon, and an attack type.
		/// </summary>
		public class ShipSkillMaster
		{
			private int masterId;
			private string name;
			private int timing;
			private int target;
			private int effectSide;
			private int effectQuantity;
			private int effectLogic;
			private int maxLevel;
			private int firingRateInit;
			private int firingRateMax;
			private int effectValue;
			private int optionalEffectType1;
			private int optionalTargetType1;
			private int optionalEffectSide1;
			private int optionalEffectLogic1;
			private int optionalTriggerRate1;
			private int optionalEffectValue1;
			private int optionalEffectIconId1;
			private int optionalEffectType2;
			private int optionalTargetType2;
			private int optionalEffectSide2;
			private int optionalEffectLogic2;
			private int optionalTriggerRate2;
			private int optionalEffectValue2;
			private int optionalEffectIconId2;
			private int attackType;

			/// <summary>
			/// defaultデータ用
			/// </summary>
			/// <param name="excelData">Excel data.</param>
			public ShipSkillMaster(BattleShipSkillMasterData.Param excelData)
			{
				// Only the id and name come from the spreadsheet row; every other field keeps the
				// int default it had on construction.
				masterId = GetXor(excelData.MasterId);
				name     = excelData.Name;
			}
			
			public ShipSkillMaster(VELBEVEX.Network.CommonBattle.AttackSkillMasterData data)
			{
				masterId = GetXor(data.MasterId);
				name     = data.Name;
				timing = GetXor(data.Timing);
				target = GetXor(data.TargetType);
				effectSide = GetXor(data.EffectSide);
				effectQuantity = GetXor(data.EffectQuantity);
				effectLogic = GetXor(data.EffectLogic);
				maxLevel = GetXor(data.MaxLevel);
				// The payload's MinTriggerRate and MaxTriggerRate feed FiringRateInit and
				// FiringRateMax, so the names differ between the payload and the getters.
				firingRateInit = GetXor(data.MinTriggerRate);
				firingRateMax = GetXor(data.MaxTriggerRate);
				effectValue = GetXor(data.EffectValue);
				optionalEffectType1 = GetXor(data.OptionalEffectType1);
				optionalTargetType1 = GetXor(data.OptionalTargetType1);
				optionalEffectSide1 = GetXor(data.OptionalEffectSide1);
				optionalEffectLogic1 = GetXor(data.OptionalEffectLogic1);
				optionalTriggerRate1 = GetXor(data.OptionalTriggerRate1);
				optionalEffectValue1 = GetXor(data.OptionalEffectValue1);
				optionalEffectIconId1 = GetXor(data.OptionalEffectIconId1);
				optionalEffectType2 = GetXor(data.OptionalEffectType2);
				optionalTargetType2 = GetXor(data.OptionalTargetType2);
				optionalEffectSide2 = GetXor(data.OptionalEffectSide2);
				optionalEffectLogic2 = GetXor(data.OptionalEffectLogic2);
				optionalTriggerRate2 = GetXor(data.OptionalTriggerRate2);
				optionalEffectValue2 = GetXor(data.OptionalEffectValue2);
				optionalEffectIconId2 = GetXor(data.OptionalEffectIconId2);
				attackType = GetXor(data.AttackType);
			}

			public int MasterId
			{
				get{ return GetXor(masterId); }
			}
			
			public string Name
			{
				get{ return name; }
			}

			public int Timing
			{
				get{ return GetXor(timing); }
			}
			
			public int Target
			{
				get{ return GetXor(target); }
			}
			
			public int EffectSide
			{
				get{ return GetXor(effectSide); }
			}
			
			public int EffectQuantity
			{
				get{ return GetXor(effectQuantity); }
			}
			
			public int EffectLogic
			{
				get{ return GetXor(effectLogic); }
			}
			
			public int MaxLevel
			{
				get{ return GetXor(maxLevel); }
			}
			
			public int FiringRateInit
			{
				get{ return GetXor(firingRateInit); }
			}
			
			public int FiringRateMax
			{
				get{ return GetXor(firingRateMax); }
			}
			
			public int EffectValue
			{
				get{ return GetXor(effectValue); }
			}
			
			public int OptionalEffectType1
			{
				get{ return GetXor(optionalEffectType1); }
			}
			
			public int OptionalTargetType1
			{
				get{ return GetXor(optionalTargetType1); }
			}
			
			public int OptionalEffectSide1
			{
				get{ return GetXor(optionalEffectSide1); }
			}
			
			public int OptionalEffectLogic1
			{
				get{ return GetXor(optionalEffectLogic1); }
			}
			
			public int OptionalTriggerRate1
			{
				get{ return GetXor(optionalTriggerRate1); }
			}
			
			public int OptionalEffectValue1
			{
				get{ return GetXor(optionalEffectValue1); }
			}
			
			public int OptionalEffectIconId1
			{
				get{ return GetXor(optionalEffectIconId1); }
			}
			
			public int OptionalEffectType2
			{
				get{ return GetXor(optionalEffectType2); }
			}
			
			public int OptionalTargetType2
			{
				get{ return GetXor(optionalTargetType2); }
			}
			
			public int OptionalEffectSide2
			{
				get{ return GetXor(optionalEffectSide2); }
			}
			
			public int OptionalEffectLogic2
			{
				get{ return GetXor(optionalEffectLogic2); }
			}
			
			public int OptionalTriggerRate2
			{
				get{ return GetXor(optionalTriggerRate2); }
			}
			
			public int OptionalEffectValue2
			{
				get{ return GetXor(optionalEffectValue2); }
			}
			
			public int OptionalEffectIconId2
			{
				get{ return GetXor(optionalEffectIconId2); }
			}

			public int AttackType
			{
				get{ return GetXor(attackType); }
			}
		}
		
		/// <summary>
		/// One crew-skill row: a timing, one trigger rate, and three effect slots, each with a
		/// type, target, logic and value.
		/// </summary>
		public class CrewSkillMaster
		{
			private int masterId;
			private string name;
			private int timing;
			private int triggerRate;
			private int effectType1;
			private int effectTarget1;
			private int effectLogic1;
			private int effectValue1;
			private int effectType2;
			private int effectTarget2;
			private int effectLogic2;
			private int effectValue2;
			private int effectType3;
			private int effectTarget3;
			private int effectLogic3;
			private int effectValue3;

			/// <summary>
			/// defaultデータ用
			/// </summary>
			/// <param name="excelData">Excel data.</param>
			public CrewSkillMaster(BattleCrewSkillMasterData.Param excelData)
			{
				// Like the ShipSkillMaster spreadsheet constructor, only the id and name are set
				// here.
				masterId = GetXor(excelData.MasterId);
				name     = excelData.Name;
			}
			
			/// <summary>
			/// Network constructor that stores every column XORed, name excepted.
			/// </summary>
			public CrewSkillMaster(VELBEVEX.Network.CommonBattle.CrewSkillMasterData data)
			{
				masterId = GetXor(data.MasterId);
				name = data.Name;
				timing = GetXor(data.Timing);
				triggerRate = GetXor(data.TriggerRate);
				effectType1 = GetXor(data.EffectType1);
				effectTarget1 = GetXor(data.EffectTarget1);
				effectLogic1 = GetXor(data.EffectLogic1);
				effectValue1 = GetXor(data.EffectValue1);
				effectType2 = GetXor(data.EffectType2);
				effectTarget2 = GetXor(data.EffectTarget2);
				effectLogic2 = GetXor(data.EffectLogic2);
				effectValue2 = GetXor(data.EffectValue2);
				effectType3 = GetXor(data.EffectType3);
				effectTarget3 = GetXor(data.EffectTarget3);
				effectLogic3 = GetXor(data.EffectLogic3);
				effectValue3 = GetXor(data.EffectValue3);
			}

			public int MasterId
			{
				get{ return GetXor(masterId); }
			}

			public string Name
			{
				get{ return name; }
			}

			public int Timing
			{
				get{ return GetXor(timing); }
			}
			
			public int TriggerRate
			{
				get{ return GetXor(triggerRate); }
			}

			public int EffectType1
			{
				get{ return GetXor(effectType1); }
			}
			
			public int EffectTarget1
			{
				get{ return GetXor(effectTarget1); }
			}
			
			public int EffectLogic1
			{
				get{ return GetXor(effectLogic1); }
			}
			
			public int EffectValue1
			{
				get{ return GetXor(effectValue1); }
			}
			
			public int EffectType2
			{
				get{ return GetXor(effectType2); }
			}
			
			public int EffectTarget2
			{
				get{ return GetXor(effectTarget2); }
			}
			
			public int EffectLogic2
			{
				get{ return GetXor(effectLogic2); }
			}
			
			public int EffectValue2
			{
				get{ return GetXor(effectValue2); }
			}
			
			public int EffectType3
			{
				get{ return GetXor(effectType3); }
			}
			
			public int EffectTarget3
			{
				get{ return GetXor(effectTarget3); }
			}
			
			public int EffectLogic3
			{
				get{ return GetXor(effectLogic3); }
			}
			
			public int EffectValue3
			{
				get{ return GetXor(effectValue3); }
			}
		}
		
		/// <summary>
		/// 艦種間敵対値補正
		/// </summary>
		public class ShipRelativeHate
		{
			/// <summary>
			/// Source category of this row. GetToShipCategoryHate chooses among the six target
			/// columns that follow.
			/// </summary>
			private int fromShipCategory;
			private int hateBb;
			private int hateCv;
			private int hateCa;
			private int hateCl;
			private int hateDd;
			private int hateSs;
			
			/// <summary>
			/// Copies one payload hate row and stores each column XORed.
			/// </summary>
			public ShipRelativeHate(VELBEVEX.Network.CommonBattle.HateCorrectionData.ShipRelativeHateData data)
			{
				fromShipCategory = GetXor(data.FromShipCategory);
				hateBb = GetXor(data.HateBb);
				hateCv = GetXor(data.HateCv);
				hateCa = GetXor(data.HateCa);
				hateCl = GetXor(data.HateCl);
				hateDd = GetXor(data.HateDd);
				hateSs = GetXor(data.HateSs);
			}
			
			public int FromShipCategory
			{
				get{ return GetXor(fromShipCategory); }
			}
			
			public int HateBb
			{
				get{ return GetXor(hateBb); }
			}
			
			public int HateCv
			{
				get{ return GetXor(hateCv); }
			}
			
			public int HateCa
			{
				get{ return GetXor(hateCa); }
			}
			
			public int HateCl
			{
				get{ return GetXor(hateCl); }
			}
			
			public int HateDd
			{
				get{ return GetXor(hateDd); }
			}
			
			public int HateSs
			{
				get{ return GetXor(hateSs); }
			}
			
			/// <summary>
			/// Maps target categories 1 to 6 onto the columns in the order Bb, Cv, Ca, Cl, Dd, Ss;
			/// for example, 3 returns HateCa. Any other value, including 0 or a negative number,
			/// returns 0 rather than throwing.
			/// </summary>
			public int GetToShipCategoryHate(int toShipCategory)
			{
				switch(toShipCategory){
					case 1: return HateBb;
					case 2: return HateCv;
					case 3: return HateCa;
					case 4: return HateCl;
					case 5: return HateDd;
					case 6: return HateSs;
					default: return 0;
				}
			}
		}

		/// <summary>
		/// 艦種間攻撃値補正
		/// </summary>
		public class ShipCategoryCorrection
		{
			/// <summary>
			/// Same layout as ShipRelativeHate but for attack rates. It has no selector method, so
			/// callers read the six properties directly.
			/// </summary>
			private int fromShipCategory;
			private int attackRateBb;
			private int attackRateCv;
			private int attackRateCa;
			private int attackRateCl;
			private int attackRateDd;
			private int attackRateSs;
			
			/// <summary>
			/// Copies one payload attack-correction row and stores each column XORed.
			/// </summary>
			public ShipCategoryCorrection(VELBEVEX.Network.CommonBattle.AttackCorrectionData.ShipCategoryCorrectionData data)
			{
				fromShipCategory = GetXor(data.FromShipCategory);
				attackRateBb = GetXor(data.AttackRateBb);
				attackRateCv = GetXor(data.AttackRateCv);
				attackRateCa = GetXor(data.AttackRateCa);
				attackRateCl = GetXor(data.AttackRateCl);
				attackRateDd = GetXor(data.AttackRateDd);
				attackRateSs = GetXor(data.AttackRateSs);
			}
			
			public int FromShipCategory
			{
				get{ return GetXor(fromShipCategory); }
			}
			
			public int AttackRateBb
			{
				get{ return GetXor(attackRateBb); }
			}
			
			public int AttackRateCv
			{
				get{ return GetXor(attackRateCv); }
			}
			
			public int AttackRateCa
			{
				get{ return GetXor(attackRateCa); }
			}
			
			public int AttackRateCl
			{
				get{ return GetXor(attackRateCl); }
			}
			
			public int AttackRateDd
			{
				get{ return GetXor(attackRateDd); }
			}
			
			public int AttackRateSs
			{
				get{ return GetXor(attackRateSs); }
			}
		}
		
		/// <summary>
		/// 被ダメ修正
		/// </summary>
		public class DamagedCorrection
		{
			/// <summary>
			/// Each row is keyed by damagedType and holds separate cannon and torpedo attack rates
			/// plus a received-critical rate.
			/// </summary>
			private int damagedType;
			private int cannonAttackRate;
			private int torpedoAttackRate;
			private int receiveCriticalRate;
			
			public DamagedCorrection(VELBEVEX.Network.CommonBattle.AttackCorrectionData.DamagedCorrectionData data)
			{
				damagedType = GetXor(data.DamagedType);
				cannonAttackRate = GetXor(data.CannonAttackRate);
				torpedoAttackRate = GetXor(data.TorpedoAttackRate);
				receiveCriticalRate = GetXor(data.ReceiveCriticalRate);
			}
			
			public int DamagedType
			{
				get{ return GetXor(damagedType); }
			}
			
			public int CannonAttackRate
			{
				get{ return GetXor(cannonAttackRate); }
			}
			
			public int TorpedoAttackRate
			{
				get{ return GetXor(torpedoAttackRate); }
			}
			
			public int ReceiveCriticalRate
			{
				get{ return GetXor(receiveCriticalRate); }
			}
		}
		
		/// <summary>
		/// 命中値判定
		/// </summary>
		public class HitRateJudge
		{
			/// <summary>
			/// Pairs a hit-value ceiling with the rate that applies to it. The list keeps these
			/// rows in payload order.
			/// </summary>
			private int hitValueMax;
			private int hitRate;
			
			public HitRateJudge(VELBEVEX.Network.CommonBattle.HitRateData.HitRateJudgeData data)
			{
				hitValueMax = GetXor(data.HitValueMax);
				hitRate = GetXor(data.HitRate);
			}
			
			public int HitValueMax
			{
				get{ return GetXor(hitValueMax); }
			}
			
			public int HitRate
			{
				get{ return GetXor(hitRate); }
			}
		}

		/// <summary>
		/// 艦種状態異常耐性
		/// </summary>
		public class ShipCategoryResist
		{
			/// <summary>
			/// One resist value per ship category; GetShipCategoryRegistByCategory finds a row by
			/// this field.
			/// </summary>
			private int shipCategory;
			private int resistValue;
			
			public ShipCategoryResist(VELBEVEX.Network.CommonBattle.SickData.ShipCategoryResistData data)
			{
				shipCategory = GetXor(data.ShipCategory);
				resistValue = GetXor(data.ResistValue);
			}
			
			public int ShipCategory
			{
				get{ return GetXor(shipCategory); }
			}
			
			public int ResistValue
			{
				get{ return GetXor(resistValue); }
			}
		}
		
		/// <summary>
		/// 国籍別状態異常発生率
		/// </summary>
		public class CountrySickRate
		{
			/// <summary>
			/// Per-country fire and break rates and two survive values;
			/// GetCountrySickRateByCountryId finds a row by this field.
			/// </summary>
			private int countryId;
			private int fireRate;
			private int breakRate;
			private int bomberSurviveValue;
			private int torpedoSurviveValue;
			
			public CountrySickRate(VELBEVEX.Network.CommonBattle.SickData.CountrySickRateData data)
			{
				countryId = GetXor(data.CountryId);
				fireRate = GetXor(data.FireRate);
				breakRate = GetXor(data.BreakRate);
				bomberSurviveValue = GetXor(data.BomberSurviveValue);
				torpedoSurviveValue = GetXor(data.TorpedoSurviveValue);
			}
			
			public int CountryId
			{
				get{ return GetXor(countryId); }
			}
			
			public int FireRate
			{
				get{ return GetXor(fireRate); }
			}
			
			public int BreakRate
			{
				get{ return GetXor(breakRate); }
			}
			
			public int BomberSurviveValue
			{
				get{ return GetXor(bomberSurviveValue); }
			}
			
			public int TorpedoSurviveValue
			{
				get{ return GetXor(torpedoSurviveValue); }
			}
		}
		
		#endregion

		#region getter

		public bool IsDataLoadRequired
		{
			get { return isDataLoadRequired; }
		}
		
		/// <summary>
		/// Starts true. Both loaders set it false as their last step and Clear sets it true again,
		/// so callers can test it to decide whether a load is needed.
		/// </summary>
		bool isDataLoadRequired = true;

		/// <summary>
		/// The list getters hand out the live lists, so Clear, which empties them in place, also
		/// empties any reference a caller kept.
		/// </summary>
		public List<CrewMaster> CrewMasterList
		{
			get{ return crewMasterList; }
		}
		
		public List<PartsMaster> PartsMasterList
		{
			get{ return partsMasterList; }
		}

		public List<PartsSkillMaster> PartsSkillMasterList
		{
			get{ return partsSkillMasterList; }
		}

		public List<ShipSkillMaster> ShipSkillMasterList
		{
			get{ return shipSkillMasterList; }
		}

		public List<CrewSkillMaster> CrewSkillMasterList
		{
			get{ return crewSkillMasterList; }
		}

		public List<ShipRelativeHate> ShipReletiveHateList
		{
			get{ return shipRelativeHateList; }
		}

		public List<ShipCategoryCorrection> ShipCategoryCorrectionList
		{
			get{ return shipCategoryCorrectionList; }
		}

		public List<DamagedCorrection> DamagedCorrectionList
		{
			get{ return damagedCorrectionList; }
		}

		public List<HitRateJudge> HitRateJudgeList
		{
			get{ return hitRateJudgeList; }
		}

		public List<ShipCategoryResist> ShipCategoryResistList
		{
			get{ return shipCategoryResistList; }
		}
		
		public List<CountrySickRate> CountrySickRateList
		{
			get{ return countrySickRateList; }
		}

		public int CriticalDamageRate
		{
			get{ return criticalDamageRate; }
		}


		#endregion

		#region master

		/// <summary>
		/// Every list starts empty, so getters and lookups work before any load and simply find
		/// nothing.
		/// </summary>
		List<CrewMaster> crewMasterList = new List<CrewMaster>();
		List<PartsMaster> partsMasterList = new List<PartsMaster>();
		List<PartsSkillMaster> partsSkillMasterList = new List<PartsSkillMaster>();
		List<ShipSkillMaster> shipSkillMasterList = new List<ShipSkillMaster>();
		List<CrewSkillMaster> crewSkillMasterList = new List<CrewSkillMaster>();

		List<ShipRelativeHate> shipRelativeHateList = new List<ShipRelativeHate>();
		List<ShipCategoryCorrection> shipCategoryCorrectionList = new List<ShipCategoryCorrection>();
		List<DamagedCorrection> damagedCorrectionList = new List<DamagedCorrection>();
		List<HitRateJudge> hitRateJudgeList = new List<HitRateJudge>();
		
		List<ShipCategoryResist> shipCategoryResistList = new List<ShipCategoryResist>();
		List<CountrySickRate> countrySickRateList = new List<CountrySickRate>();

		//アウトゲーム時にexcelデータから設定される
		public void SetMasterDataFromMock(BattleExcelMockData excelMockData)
		{
			// Only ship skills, crew skills and crew are replaced here. Parts, parts skills and
			// the correction tables keep what they held, which is empty after a fresh start or
			// after Clear.
			shipSkillMasterList = new List<ShipSkillMaster>();
			foreach(var data in excelMockData.ShipSkillMasterData.param){
				shipSkillMasterList.Add(new ShipSkillMaster(data));
			}
			
			crewSkillMasterList = new List<CrewSkillMaster>();
			foreach(var data in excelMockData.CrewSkillMasterData.param){
				crewSkillMasterList.Add(new CrewSkillMaster(data));
			}
			
			crewMasterList = new List<CrewMaster>();
			foreach(var data in excelMockData.CrewMasterData.param){
				crewMasterList.Add(new CrewMaster(data));
			}

			// Fixed rate for the spreadsheet path; SetMasterDataFromAPI overwrites it with the
			// payload's value.
			criticalDamageRate = 1500;
			
			isDataLoadRequired = false;
		}

		public void SetMasterDataFromAPI(VELBEVEX.Network.CommonBattle.MasterData masterData)
		{
			// Player crew rows go in before NPC rows, so if both share a MasterId,
			// GetCrewMasterById returns the player row.
			crewMasterList = new List<CrewMaster>();
			foreach(var data in masterData.CrewMasterList){
				crewMasterList.Add(new CrewMaster(data));
			}
			foreach(var data in masterData.NpcCrewMasterList){
				crewMasterList.Add(new CrewMaster(data));
			}

			// Same order for parts: player rows first, then NPC rows, with the first match winning
			// in GetPartsMasterById.
			partsMasterList = new List<PartsMaster>();
			foreach(var data in masterData.PartsMasterList){
				partsMasterList.Add(new PartsMaster(data));
			}
			foreach(var data in masterData.NpcPartsMasterList){
				partsMasterList.Add(new PartsMaster(data));
			}
			
			// PartsMaster.SetPartsSkillList and GetPartsSkillMasterListByPartsMasterList both look
			// skills up in this list, so it must be filled before either runs.
			partsSkillMasterList = new List<PartsSkillMaster>();
			foreach(var data in masterData.PartsSkillMasterList){
				partsSkillMasterList.Add(new PartsSkillMaster(data));
			}

			shipSkillMasterList = new List<ShipSkillMaster>();
			foreach(var data in masterData.AttackSkillMasterList){
				shipSkillMasterList.Add(new ShipSkillMaster(data));
			}
			
			crewSkillMasterList = new List<CrewSkillMaster>();
			foreach(var data in masterData.CrewSkillMasterList){
				crewSkillMasterList.Add(new CrewSkillMaster(data));
			}

			// Each table becomes a fresh list built from its payload section, so lists handed out
			// before this call still hold the old rows.
			shipRelativeHateList = new List<ShipRelativeHate>();
			foreach(var data in masterData.HateCorrection.ShipRelativeHateList){
				shipRelativeHateList.Add(new ShipRelativeHate(data));
			}

			shipCategoryCorrectionList = new List<ShipCategoryCorrection>();
			foreach(var data in masterData.AttackCorrection.ShipCategoryCorrectionList){
				shipCategoryCorrectionList.Add(new ShipCategoryCorrection(data));
			}

			damagedCorrectionList = new List<DamagedCorrection>();
			foreach(var data in masterData.AttackCorrection.DamagedCorrectionList){
				damagedCorrectionList.Add(new DamagedCorrection(data));
			}

			// Hit-rate rows keep the payload's order, which matters to any caller that walks them
			// as thresholds.
			hitRateJudgeList = new List<HitRateJudge>();
			foreach(var data in masterData.HitRate.HitRateJudgeList){
				hitRateJudgeList.Add(new HitRateJudge(data));
			}

			shipCategoryResistList = new List<ShipCategoryResist>();
			foreach(var data in masterData.Sick.ShipCategoryResistList){
				shipCategoryResistList.Add(new ShipCategoryResist(data));
			}

			countrySickRateList = new List<CountrySickRate>();
			foreach(var data in masterData.Sick.CountrySickRateList){
				countrySickRateList.Add(new CountrySickRate(data));
			}

			// Taken as received, without XOR, matching the plain criticalDamageRate field.
			criticalDamageRate = masterData.AttackCorrection.CriticalDamageRate;
			
			// Set last, so the flag turns false only once every table is built. An exception in a
			// row constructor leaves it true.
			isDataLoadRequired = false;
		}
		
		/// <summary>
		/// Sets the flag first, then empties the lists in place rather than replacing them, so
		/// lists obtained earlier through getters become empty too. CriticalDamageRate keeps its
		/// last value.
		/// </summary>
		public void Clear()
		{
			isDataLoadRequired = true;
			if(crewMasterList != null){ crewMasterList.Clear(); }
			if(partsMasterList != null){ partsMasterList.Clear(); }
			if(shipSkillMasterList != null){ shipSkillMasterList.Clear(); }
			if(crewSkillMasterList != null){ crewSkillMasterList.Clear(); }
			if(shipRelativeHateList != null){ shipRelativeHateList.Clear(); }
			if(shipCategoryCorrectionList != null){ shipCategoryCorrectionList.Clear(); }
			if(damagedCorrectionList != null){ damagedCorrectionList.Clear(); }
			if(hitRateJudgeList != null){ hitRateJudgeList.Clear(); }
			if(ShipCategoryResistList != null){ shipCategoryResistList.Clear(); }
			if(countrySickRateList != null){ countrySickRateList.Clear(); }
		}
		
		/// <summary>
		/// The percent is out of 1000: Range(0, 1000) draws 0 to 999. So 250 succeeds when the draw
		/// is 0 to 249, a 25% chance; 0 or less never succeeds, and 1000 or more always does.
		/// </summary>
		public static bool CheckRandom(int percent)
		{
			int random = UnityEngine.Random.Range(0, 1000);
			return (random < percent);
		}
		
		/// <summary>
		/// Used both to encode before storing and to decode on read, since XOR with the same key
		/// twice returns the input.
		/// </summary>
		public static int GetXor(int param)
		{
			return param ^ xorKey;
		}
		
		/// <summary>
		/// Returns a new array of the same length and leaves the input untouched. An empty input
		/// gives an empty result.
		/// </summary>
		public static int[] GetXorArray(int[] paramArray)
		{
			var ary = new int[paramArray.Length];
			for(int i=0; i<paramArray.Length; i++){
				ary[i] = GetXor(paramArray[i]);
			}
			return ary;
		}
		
		#endregion

		#region 便利メソッド

		/// <summary>
		/// Linear search by decoded id that returns the first match, or null when no row has that
		/// id, so callers must check for null.
		/// </summary>
		public ShipSkillMaster GetShipSkillMasterById(int masterId)
		{
			return ShipSkillMasterList.FirstOrDefault(x => x.MasterId == masterId);
		}
		
		public CrewSkillMaster GetCrewSkillMasterById(int masterId)
		{
			return CrewSkillMasterList.FirstOrDefault(x => x.MasterId == masterId);
		}

		public PartsMaster GetPartsMasterById(int masterId)
		{
			return PartsMasterList.FirstOrDefault(x => x.MasterId == masterId);
		}

		public PartsSkillMaster GetPartsSkillMasterById(int masterId)
		{
			return PartsSkillMasterList.FirstOrDefault(x => x.MasterId == masterId);
		}
		
		public CrewMaster GetCrewMasterById(int masterId)
		{
			return CrewMasterList.FirstOrDefault(x => x.MasterId == masterId);
		}
		
		/// <summary>
		/// For each parts, looks up all four skill ids and adds every skill found; an id with no
		/// matching row gives null and is skipped. The skill objects are the shared instances from
		/// the master list, so the category and type stamped here stay on them. A skill used by two
		/// parts appears twice and carries the values of whichever parts came last. For example,
		/// parts 7 and 8 sharing skill 20 yield two entries, both stamped with parts 8's category
		/// and type.
		/// </summary>
		public List<PartsSkillMaster> GetPartsSkillMasterListByPartsMasterList(List<PartsMaster> partsMasterList)
		{
			var list = new List<PartsSkillMaster>();
			foreach(var parts in partsMasterList){
				var skill1 = GetPartsSkillMasterById(parts.SkillId1);
				if(skill1 != null){
					skill1.SetPartsCategoryAndType(parts.Category, parts.Type);
					list.Add(skill1);
				}
				
				var skill2 = GetPartsSkillMasterById(parts.SkillId2);
				if(skill2 != null){
					skill2.SetPartsCategoryAndType(parts.Category, parts.Type);
					list.Add(skill2);
				}
				
				var skill3 = GetPartsSkillMasterById(parts.SkillId3);
				if(skill3 != null){
					skill3.SetPartsCategoryAndType(parts.Category, parts.Type);
					list.Add(skill3);
				}
				
				var skill4 = GetPartsSkillMasterById(parts.SkillId4);
				if(skill4 != null){
					skill4.SetPartsCategoryAndType(parts.Category, parts.Type);
					list.Add(skill4);
				}
			}
			return list;
		}
		
		/// <summary>
		/// Flattens skills into one effect record per slot whose effect type is above 0. For
		/// example, a skill with types 3, 0 and 5 yields two records carrying effect values 1 and
		/// 3. Each record copies the skill's stamped parts category and type, so
		/// GetPartsSkillMasterListByPartsMasterList should have stamped these skills first.
		/// </summary>
		public List<BattlePartsSkillEffect> GetPartsSkillEffectListByPartsSkillMasterList(List<PartsSkillMaster> partsSkillMasterList)
		{
			var effectList = new List<BattlePartsSkillEffect>();
			foreach(var skill in partsSkillMasterList){
				if(skill.EffectType1 > 0){ effectList.Add(new BattlePartsSkillEffect(skill.PartsCategory, skill.PartsType, skill.EffectType1, skill.EffectValue1)); }
				if(skill.EffectType2 > 0){ effectList.Add(new BattlePartsSkillEffect(skill.PartsCategory, skill.PartsType, skill.EffectType2, skill.EffectValue2)); }
				if(skill.EffectType3 > 0){ effectList.Add(new BattlePartsSkillEffect(skill.PartsCategory, skill.PartsType, skill.EffectType3, skill.EffectValue3)); }
			}

			return effectList;
		}
		
		/// <summary>
		/// First row whose decoded country matches, or null when the country has no row.
		/// </summary>
		public CountrySickRate GetCountrySickRateByCountryId(int countryId)
		{
			return CountrySickRateList.FirstOrDefault(x => x.CountryId == countryId);
		}
		
		/// <summary>
		/// First row for the given ship category, or null when none matches.
		/// </summary>
		public ShipCategoryResist GetShipCategoryRegistByCategory(int category)
		{
			return ShipCategoryResistList.FirstOrDefault(x => x.ShipCategory == category);
		}

		#endregion
	}
}
