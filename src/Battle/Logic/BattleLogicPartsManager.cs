/*
 * Static queries over a ship's parts and part skill effects for battle logic. Parts and effects
 * carry raw integers that are cast to the nested enums for comparison, so the enum values must
 * match the data. The airplane helpers build BattleAirplane objects from parts. The Has and Get
 * helpers filter PartsList or PartsSkillEffectList. The two Judge methods combine those filters
 * with master data from the BattleLogicMasterModel singleton to roll for fire or break.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Marine.Battle.Logic
{
	public class BattleLogicPartsManager
	{
		/// <summary>
		/// Only BombAirplane (10) yields 1; every other value, including unknown ones, yields 0.
		/// </summary>
		public static int GetAirplaneType(int type)
		{
			if((PartsTypeEnum)type == PartsTypeEnum.BombAirplane)
			{
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Returns airplanes in pairs: for every part with a positive AirplaneType, one airplane of
		/// that type followed by one of type 0 from the part's country. A ship that is not a
		/// carrier gets an empty list.
		/// </summary>
		public static List<BattleAirplane> GetAirplaneList(BattleLogicShipData shipData)
		{
			var list = new List<BattleAirplane>();

			if (!shipData.IsAirCarrier())
				return list;

			if (!shipData.IsShadowShip)
			{
				foreach (var i in shipData.PartsList.Where(x => x.AirplaneType > 0))
				{
					list.Add(new BattleAirplane(i.CountryId, i.AirplaneType));
					list.Add(new BattleAirplane(i.CountryId, 0));
				}
				// A carrier with no airplane parts still gets one pair, type 1 then type 0, using
				// the ship's own country.
				if (list.Count == 0)
				{
					list.Add(new BattleAirplane(shipData.CountryId, 1));
					list.Add(new BattleAirplane(shipData.CountryId, 0));
				}
			}
			else
			{
				// Shadow ships ignore their parts and get a country-0 pair of types 1 and 0.
				list.Add(new BattleAirplane(0, 1));
				list.Add(new BattleAirplane(0, 0));
			}

			return list;
		}

		/// <summary>
		/// Takes the first BombAirplane part in list order, or falls back to a type 1 airplane of
		/// the ship's country. Unlike GetAirplaneList, this matches on the part's Type rather than
		/// AirplaneType and does not check for a carrier.
		/// </summary>
		public static BattleAirplane GetAirplaneAgainstShip(BattleLogicShipData shipData)
		{
			foreach (var x in shipData.PartsList.Where(x => (PartsTypeEnum)x.Type == PartsTypeEnum.BombAirplane))
			{
				return new BattleAirplane(x.CountryId, x.AirplaneType);
			}
			return new BattleAirplane(shipData.CountryId, 1);
		}

		/// <summary>
		/// Counts BombAirplane parts; duplicate parts each count.
		/// </summary>
		public static int GetAirplaneAgainstShipCount(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Count(x => (PartsTypeEnum)x.Type == PartsTypeEnum.BombAirplane);
		}

		/// <summary>
		/// Each effect getter returns a new list filtered from PartsSkillEffectList. The three
		/// consecutive-attack getters also require a parts category: Cannon 1, Torpedo 4 or
		/// Airplane 3.
		/// </summary>
		public static List<BattlePartsSkillEffect> GetConsecutiveCannonAttackSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x =>
				(PartsSkillEffectType)x.EffectType == PartsSkillEffectType.SequentialAttack &&
				(PartsCategoryEnum)x.PartsCategory == PartsCategoryEnum.Cannon).ToList();
		}

		public static List<BattlePartsSkillEffect> GetConsecutiveTorpedoAttackSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x =>
				(PartsSkillEffectType)x.EffectType == PartsSkillEffectType.SequentialAttack &&
				(PartsCategoryEnum)x.PartsCategory == PartsCategoryEnum.Torpedo).ToList();
		}

		public static List<BattlePartsSkillEffect> GetConsecutiveAirplaneAttackSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x =>
				(PartsSkillEffectType)x.EffectType == PartsSkillEffectType.SequentialAttack &&
				(PartsCategoryEnum)x.PartsCategory == PartsCategoryEnum.Airplane).ToList();
		}

		/// <summary>
		/// The anti-air, avoidance, break, fire-spread and night hit-rate lists filter by effect
		/// type alone, whatever the part category.
		/// </summary>
		public static List<BattlePartsSkillEffect> GetAntiAirAttackSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x =>
				(PartsSkillEffectType)x.EffectType == PartsSkillEffectType.AntiAirAttack).ToList();
		}

		public static List<BattlePartsSkillEffect> GetAvoidanceSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x =>
				(PartsSkillEffectType)x.EffectType == PartsSkillEffectType.Avoidance).ToList();
		}

		public static List<BattlePartsSkillEffect> GetBreakSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x => (PartsSkillEffectType)x.EffectType == PartsSkillEffectType.Break).ToList();
		}

		public static List<BattlePartsSkillEffect> GetFirespreadSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x => (PartsSkillEffectType)x.EffectType == PartsSkillEffectType.FireSpread).ToList();
		}

		public static List<BattlePartsSkillEffect> GetNightBattleHitRateSkillEffectList(BattleLogicShipData shipData)
		{
			return shipData.PartsSkillEffectList.Where(x => (PartsSkillEffectType)x.EffectType == PartsSkillEffectType.NightBattleHitRate).ToList();
		}

		/// <summary>
		/// Each Has check is true when at least one part matches, so an empty PartsList gives
		/// false.
		/// </summary>
		public static bool HasAntiAirGun(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.AntiAirCannon || (PartsTypeEnum)x.Type == PartsTypeEnum.AntiAirGun);
		}

		public static bool HasRadar(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.LargeRadar || (PartsTypeEnum)x.Type == PartsTypeEnum.SmallRadar);
		}

		public static bool HasAttackAirplane(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.BombAirplane);
		}

		public static bool HasEngine(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.LargeEngine || (PartsTypeEnum)x.Type == PartsTypeEnum.SmallEngine);
		}

		public static bool HasArmorPiercingBullet(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.ArmorPiercingBullet);
		}

		public static bool HasGranadeBullet(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.GranadeBullet);
		}

		public static bool HasSearchLight(BattleLogicShipData shipData)
		{
			return shipData.PartsList.Any(x => (PartsTypeEnum)x.Type == PartsTypeEnum.SearchLight);
		}

		/// <summary>
		/// Without a grenade bullet part the roll is skipped and false is returned. Otherwise the
		/// actor country's FireRate is reduced by the receiver category's ResistValue out of 1000,
		/// and then all FireSpread effect values are added. For example, FireRate 300, resist 200
		/// and bias 20 give 300*800/1000+20 = 260, which is passed to CheckRandom.
		/// </summary>
		public static bool JudgeFireOccured(BattleLogicShipData actorShipData, BattleLogicShipData receiverShipData)
		{
			if (!HasGranadeBullet(actorShipData)) return false;

			var bias = actorShipData.PartsSkillEffectList
				.Where(x => (PartsSkillEffectType)x.EffectType == PartsSkillEffectType.FireSpread)
				.Sum(x => x.EffectValue);
			var sickRateMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCountrySickRateByCountryId(actorShipData.CountryId);
			var sickValue = sickRateMaster.FireRate;
			var resistMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipCategoryRegistByCategory(receiverShipData.Category);
			var resistValue = resistMaster.ResistValue;
			// Multiplying before dividing keeps precision, but the integer division truncates
			// before the bias is added: 333*500/1000 is 166.
			var rate = (sickValue * (1000 - resistValue)) / 1000 + bias;
			var checkValue = BattleLogicMasterModel.CheckRandom(rate);

			return checkValue;
		}

		/// <summary>
		/// Uses the same roll as JudgeFireOccured, but it needs an armor-piercing bullet part and
		/// uses the country's BreakRate plus the summed Break effect values.
		/// </summary>
		public static bool JudgeBreakOccured(BattleLogicShipData actorShipData, BattleLogicShipData receiverShipData)
		{
			if (!HasArmorPiercingBullet(actorShipData)) return false;

			var bias = actorShipData.PartsSkillEffectList.Where(x => (PartsSkillEffectType)x.EffectType == PartsSkillEffectType.Break).Sum(x => x.EffectValue);
			var sickRateMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCountrySickRateByCountryId(actorShipData.CountryId);
			var sickValue = sickRateMaster.BreakRate;
			var resistMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipCategoryRegistByCategory(receiverShipData.Category);
			var resistValue = resistMaster.ResistValue;
			var rate = (sickValue * (1000 - resistValue)) / 1000 + bias;
			var checkValue = BattleLogicMasterModel.CheckRandom(rate);

			return checkValue;
		}

		/// <summary>
		/// Numbering starts at 1, so the values run from Cannon 1 to Else 5.
		/// </summary>
		enum PartsCategoryEnum
		{
			Cannon = 1,
			Search,
			Airplane,
			Torpedo,
			Else,
		}

		/// <summary>
		/// Values run upward from 1 in declaration order, so BombAirplane is 10 and SearchLight is
		/// 18. Inserting or reordering members shifts every later value the data is compared
		/// against.
		/// </summary>
		enum PartsTypeEnum
		{
			LargeCannon = 1,
			MiddleCannon,
			SmallCannon,
			AntiAirCannon,
			AntiAirGun,
			LargeRadar,
			SmallRadar,
			Sonar,
			BattleAirplane,
			BombAirplane,
			SearchAirplane,
			TorpedoBarrel,
			Torpedo,
			LargeEngine,
			SmallEngine,
			ArmorPiercingBullet,
			GranadeBullet,
			SearchLight
		}

		/// <summary>
		/// None is 0, and the rest follow in order from SequentialAttack at 1 to HateDecrease at
		/// 11.
		/// </summary>
		enum PartsSkillEffectType
		{
			None = 0,
			SequentialAttack,
			AntiAirAttack,
			PreemptiveAttack,
			AirSuperiorityJudge,
			AirCarriorAttackable,
			Avoidance,
			Break,
			FireSpread,
			NightBattleHitRate,
			HateIncrease,
			HateDecrease,
		}
	}
}
