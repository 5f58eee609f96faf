/*
 * Holds one ship's battle state and the per-ship rules of a turn-based naval battle. It covers
 * base stats, crew, parts, aircraft, timed stat modifiers and ailments, damage, healing and
 * attack-power calculation. One of three constructors builds the ship from player data, enemy data
 * or a spreadsheet row; a fourth copies an existing ship. Combat code then calls GetDamage, Heal,
 * AddStatusComplementData and AddSickData during a turn and DecrementRestTurn at turn end. Most
 * numbers are stored through BattleLogicMasterModel.GetXor and read back through it, and much of
 * the tuning comes from tables in the BattleLogicMasterModel singleton. Rates in those tables are
 * per-mille, divided by 1000.
 */
using System.Collections.Generic;
using System.Linq;
using static VELBEVEX.Network.CommonBattle;

namespace Marine.Battle.Logic
{
	/// <summary>
	/// Nested types: ShipSkillData, StatusComplementData, SickData, EmbarkedCrewData and
	/// TurnEndEffectData hold the per-ship sub-records, and AttackInfoStruct carries
	/// GetAttackPower's result.
	/// </summary>
	public class BattleLogicShipData
	{
		//=============================================================
		// メンバ変数
		//=============================================================


		private bool isPlayer;
		//---------------------------
		// p  _{JfB
		//---------------------------
		private int index;
		//---------------------------
		// [U_O g _DJf[^p
		//---------------------------
		private int masterId;
		/// <summary>
		/// Each numeric field below is written as GetXor of a value and read through a property
		/// that calls GetXor again. Arithmetic inside the class therefore goes through the
		/// properties (Hp, MaxHp, AirplaneQuantity) and writes store GetXor of the result. name,
		/// contribution and imageId are the exceptions and are kept as plain values.
		/// </summary>
		private string name;
		private int level;
		private int rarity;
		private int category;
		private int countryId;
		private int attackType;
		private int modelId;
		private int capability;
		private int maxHp;
		/// <summary>
		/// HP as it was just before the latest GetDamage or Heal call; each constructor starts it
		/// equal to maxHp.
		/// </summary>
		private int beforeHp;
		private int hp;
		private int firePower;
		private int defence;
		private int torpedo;
		private int antiAircraft;
		private int antiSubmarine;
		private int speed;
		private int searching;
		private int hit;
		private int airplaneQuantity;
		private int hateRate;
		/// <summary>
		/// Plain running total that only AddContribution changes; Contribution returns it without
		/// GetXor.
		/// </summary>
		private int contribution;
		private int imageId;

		/// <summary>
		/// Filled first in each constructor. partsSkillList is derived from it and
		/// partsSkillEffectList from that, so the three lists only match when built in this order.
		/// </summary>
		private List<BattleLogicMasterModel.PartsMaster> partsList = new List<BattleLogicMasterModel.PartsMaster>();
		private List<BattleLogicMasterModel.PartsSkillMaster> partsSkillList = new List<BattleLogicMasterModel.PartsSkillMaster>();
		private List<BattlePartsSkillEffect> partsSkillEffectList = new List<BattlePartsSkillEffect>();
		/// <summary>
		/// Produced by BattleLogicPartsManager.GetAirplaneList(this) after the parts lists are set.
		/// IsAttackable and IsFirstAttackable need it non-empty for carriers.
		/// </summary>
		private List<BattleAirplane> airplaneList = new List<BattleAirplane>();

		private List<ShipSkillData> shipSkillList = new List<ShipSkillData>();
		private List<EmbarkedCrewData> crewList = new List<EmbarkedCrewData>();

		/// <summary>
		/// Timed stat modifiers added by AddStatusComplementData, summed by the Updated* and rate
		/// properties, and expired by DecrementRestTurn.
		/// </summary>
		private List<StatusComplementData> statusComplementList = new List<StatusComplementData>();
		/// <summary>
		/// Timed ailments such as Firespread and Break; duplicates of the same type may coexist.
		/// </summary>
		private List<SickData> sickList = new List<SickData>();

		/// <summary>
		/// Computed once at the end of each constructor from the parts, so they do not follow later
		/// edits to partsList.
		/// </summary>
		private bool hasArmorPiercingBullet;
		private bool hasGranadeBullet;
		private bool hasEngine;

		//=============================================================
		// RXgN^
		//=============================================================

		/// <summary>
		///  RsC{NX0
		/// </summary>
		public BattleLogicShipData(BattleLogicShipData original)
		{
			// Copies scalar fields in their stored form, so no GetXor round trip is needed.
			// statusComplementList and sickList are not copied, so the new ship starts with no
			// modifiers or ailments. The other lists get new List objects holding the same element
			// references.
			isPlayer           = original.isPlayer;
			index              = original.index;
			name               = original.name;
			masterId           = original.masterId;
			level              = original.level;
			rarity             = original.rarity;
			category           = original.category;
			countryId          = original.countryId;
			attackType         = original.attackType;
			modelId            = original.modelId;
			capability         = original.capability;
			maxHp              = original.maxHp;
			beforeHp           = original.beforeHp;
			hp                 = original.hp;
			firePower          = original.firePower;
			defence            = original.defence;
			torpedo            = original.torpedo;
			antiAircraft       = original.antiAircraft;
			antiSubmarine      = original.antiSubmarine;
			speed              = original.speed;
			searching          = original.searching;
			hit                = original.hit;
			airplaneQuantity   = original.airplaneQuantity;
			hateRate           = original.hateRate;
			contribution       = original.contribution;
			imageId            = original.ImageId;
			crewList.AddRange(original.CrewList);
			partsList.AddRange(original.PartsList);
			partsSkillList.AddRange(original.PartsSkillList);
			partsSkillEffectList.AddRange(original.PartsSkillEffectList);
			// Unlike the lists above, this assigns the original's List object itself, so both
			// ships see any change to the airplane list.
			airplaneList           = original.AirplaneList;
			ShipSkillList.AddRange(original.ShipSkillList);
			hasArmorPiercingBullet = original.HasArmorPiercingBullet;
			hasGranadeBullet       = original.HasGranadeBullet;
			hasEngine = original.HasEngine;
		}

		/// <summary>
		///  RXgN^1
		/// </summary>
		/// <param name="shipData">_{}X^</param>
		public BattleLogicShipData(PlayerData.ShipData shipData)
		{
			// Builds a player ship. Category must be set before IsAirCarrier is called further
			// down, and partsList before the parts-based lookups.
			isPlayer = true;
			index    = BattleLogicMasterModel.GetXor(shipData.Index);
			name     = shipData.Name;
			masterId = BattleLogicMasterModel.GetXor(shipData.MasterId);
			level    = BattleLogicMasterModel.GetXor(shipData.Level);
			rarity   = BattleLogicMasterModel.GetXor(shipData.Rarity);
			category = BattleLogicMasterModel.GetXor(shipData.Category);

			countryId        = BattleLogicMasterModel.GetXor(shipData.CountryId);
			modelId          = BattleLogicMasterModel.GetXor(shipData.ImageId);
			// HP is scaled by BattleDefine.BATTLE_DAMAGE_RATE and truncated to int; hp uses the
			// same expression, so the ship starts at full HP.
			maxHp            = BattleLogicMasterModel.GetXor((int)( shipData.TotalHp * BattleDefine.BATTLE_DAMAGE_RATE));
			beforeHp         = maxHp;
			hp               = BattleLogicMasterModel.GetXor((int)( shipData.TotalHp * BattleDefine.BATTLE_DAMAGE_RATE));
			firePower        = BattleLogicMasterModel.GetXor(shipData.TotalFirepower);
			defence          = BattleLogicMasterModel.GetXor(shipData.TotalDefence);
			torpedo          = BattleLogicMasterModel.GetXor(shipData.TotalTorpedo);
			antiAircraft     = BattleLogicMasterModel.GetXor(shipData.TotalAntiAircraft);
			antiSubmarine    = BattleLogicMasterModel.GetXor(shipData.TotalAntiSubmarine);
			speed            = BattleLogicMasterModel.GetXor(shipData.TotalSpeed);
			searching        = BattleLogicMasterModel.GetXor(shipData.TotalSearching);
			hit              = BattleLogicMasterModel.GetXor(shipData.TotalHit);
			hateRate         = BattleLogicMasterModel.GetXor(shipData.TotalHate);
			// imageId is kept plain, while modelId above is taken from the same ImageId through
			// GetXor.
			imageId          = shipData.ImageId;

			foreach (var crewData in shipData.CrewList)
			{
				// The single-argument EmbarkedCrewData constructor looks up the crew name and
				// starts with no skills, so each skill is added in the inner loop.
				var embarkedCrewData = new EmbarkedCrewData(crewData.MasterId);

				foreach (var crewSkillData in crewData.CrewSkillList)
				{
					embarkedCrewData.AddCrewSkill(crewSkillData.MasterId, crewSkillData.TriggerRate);
				}

				crewList.Add(embarkedCrewData);
			}

			foreach (var partsId in shipData.PartsIds)
			{
				// Part ids with no master entry are skipped silently. Each found part has
				// SetPartsSkillList called before it joins the list.
				var partsMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsMasterById(partsId);
				if (partsMaster != null)
				{
					partsMaster.SetPartsSkillList();
					partsList.Add(partsMaster);
				}
			}
			partsSkillList       = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterListByPartsMasterList(partsList);
			partsSkillEffectList = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillEffectListByPartsSkillMasterList(partsSkillList);
			// Receives this, so it runs only after partsList, partsSkillList and
			// partsSkillEffectList are in place.
			airplaneList         = BattleLogicPartsManager.GetAirplaneList(this);

			var baseAirplaneQuantity = shipData.BaseAirplaneQuantity;
			// Only carriers (Category 2) get airplaneQuantity here; other categories leave the
			// field at its default.
			if (IsAirCarrier())
			{
				var addingAirplaneCount = BattleLogicPartsManager.GetAirplaneAgainstShipCount(this);
				// Base quantity plus base times the extra count; for example, base 10 with an
				// extra count of 2 gives 10 + 20 = 30.
				airplaneQuantity = BattleLogicMasterModel.GetXor(baseAirplaneQuantity + (baseAirplaneQuantity * addingAirplaneCount));
			}
			foreach (var shipSkillData in shipData.AttackSkillList)
			{
				ShipSkillList.Add(new ShipSkillData(shipSkillData.MasterId, shipSkillData.Level));
			}
			// These three checks inspect this ship's parts, so they must follow the parts setup.
			hasArmorPiercingBullet = BattleLogicPartsManager.HasArmorPiercingBullet(this);
			hasGranadeBullet = BattleLogicPartsManager.HasGranadeBullet(this);
			hasEngine = BattleLogicPartsManager.HasEngine(this);
		}

		/// <summary>
		///  RXgN^2
		/// </summary>
		/// <param name="shipData">G}X^</param>
		public BattleLogicShipData(EnemyData.ShipData shipData)
		{
			// Builds an enemy ship with the same steps and ordering as the player constructor,
			// differing only in the isPlayer flag and the source type.
			isPlayer = false;
			index    = BattleLogicMasterModel.GetXor(shipData.Index);
			name     = shipData.Name;
			masterId = BattleLogicMasterModel.GetXor(shipData.MasterId);
			level    = BattleLogicMasterModel.GetXor(shipData.Level);
			rarity   = BattleLogicMasterModel.GetXor(shipData.Rarity);
			category = BattleLogicMasterModel.GetXor(shipData.Category);

			countryId        = BattleLogicMasterModel.GetXor(shipData.CountryId);
			modelId          = BattleLogicMasterModel.GetXor(shipData.ImageId);
			// Same BATTLE_DAMAGE_RATE scaling and truncation as for player ships.
			maxHp            = BattleLogicMasterModel.GetXor((int)( shipData.TotalHp * BattleDefine.BATTLE_DAMAGE_RATE));
			beforeHp         = maxHp;
			hp               = BattleLogicMasterModel.GetXor((int)( shipData.TotalHp * BattleDefine.BATTLE_DAMAGE_RATE));
			firePower        = BattleLogicMasterModel.GetXor(shipData.TotalFirepower);
			defence          = BattleLogicMasterModel.GetXor(shipData.TotalDefence);
			torpedo          = BattleLogicMasterModel.GetXor(shipData.TotalTorpedo);
			antiAircraft     = BattleLogicMasterModel.GetXor(shipData.TotalAntiAircraft);
			antiSubmarine    = BattleLogicMasterModel.GetXor(shipData.TotalAntiSubmarine);
			speed            = BattleLogicMasterModel.GetXor(shipData.TotalSpeed);
			searching        = BattleLogicMasterModel.GetXor(shipData.TotalSearching);
			hit              = BattleLogicMasterModel.GetXor(shipData.TotalHit);
			hateRate         = BattleLogicMasterModel.GetXor(shipData.TotalHate);
			imageId          = shipData.ImageId;

			foreach (var crewData in shipData.CrewList)
			{
				var embarkedCrewData = new EmbarkedCrewData(crewData.MasterId);

				foreach (var crewSkillData in crewData.CrewSkillList)
				{
					embarkedCrewData.AddCrewSkill(crewSkillData.MasterId, crewSkillData.TriggerRate);
				}

				crewList.Add(embarkedCrewData);
			}

			foreach (var partsId in shipData.PartsIds)
			{
				// Unknown part ids are skipped, and SetPartsSkillList runs on each found part
				// before it is added.
				var partsMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsMasterById(partsId);
				if (partsMaster != null)
				{
					partsMaster.SetPartsSkillList();
					partsList.Add(partsMaster);
				}
			}
			partsSkillList       = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterListByPartsMasterList(partsList);
			partsSkillEffectList = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillEffectListByPartsSkillMasterList(partsSkillList);
			airplaneList         = BattleLogicPartsManager.GetAirplaneList(this);

			var baseAirplaneQuantity = shipData.BaseAirplaneQuantity;
			if (IsAirCarrier())
			{
				// Same formula as for players: base + base × extra count, carriers only.
				var addingAirplaneCount = BattleLogicPartsManager.GetAirplaneAgainstShipCount(this);
				airplaneQuantity = BattleLogicMasterModel.GetXor(baseAirplaneQuantity + (baseAirplaneQuantity * addingAirplaneCount));
			}
			foreach (var shipSkillData in shipData.AttackSkillList)
			{
				ShipSkillList.Add(new ShipSkillData(shipSkillData.MasterId, shipSkillData.Level));
			}
			hasArmorPiercingBullet = BattleLogicPartsManager.HasArmorPiercingBullet(this);
			hasGranadeBullet = BattleLogicPartsManager.HasGranadeBullet(this);
			hasEngine = BattleLogicPartsManager.HasEngine(this);
		}

		/// <summary>
		///  RXgN^3
		/// </summary>
		/// <param name="excelData">_{}X^</param>
		public BattleLogicShipData(BattleShipListExcelData.Param excelData)
		{
			// Builds a ship from a spreadsheet row. Unlike the other constructors, it also sets
			// attackType and capability, and it takes airplaneQuantity directly from the row for
			// any category.
			isPlayer = excelData.IsPlayer;
			index    = BattleLogicMasterModel.GetXor(excelData.Index);
			name     = excelData.Name;
			// masterId, level and rarity are fixed values here rather than read from the row.
			masterId = BattleLogicMasterModel.GetXor(0);
			level    = BattleLogicMasterModel.GetXor(87); // JbLOlΪ͊{ɂĈ
			rarity   = BattleLogicMasterModel.GetXor(4);  // JbLOlΪ͊{ɂĈ
			category = BattleLogicMasterModel.GetXor(excelData.Category);

			countryId        = BattleLogicMasterModel.GetXor(excelData.CountryId);
			attackType       = BattleLogicMasterModel.GetXor(excelData.AttackType);
			modelId          = BattleLogicMasterModel.GetXor(excelData.ModelId);
			capability       = BattleLogicMasterModel.GetXor(excelData.TotalCapability);
			// HP is taken as given, without the BATTLE_DAMAGE_RATE scaling applied to player and
			// enemy data.
			maxHp            = BattleLogicMasterModel.GetXor(excelData.TotalHp);
			beforeHp         = maxHp;
			hp               = BattleLogicMasterModel.GetXor(excelData.TotalHp);
			firePower        = BattleLogicMasterModel.GetXor(excelData.TotalFirepower);
			defence          = BattleLogicMasterModel.GetXor(excelData.TotalDefence);
			torpedo          = BattleLogicMasterModel.GetXor(excelData.TotalTorpedo);
			antiAircraft     = BattleLogicMasterModel.GetXor(excelData.TotalAntiAircraft);
			antiSubmarine    = BattleLogicMasterModel.GetXor(excelData.TotalAntiSubmarine);
			speed            = BattleLogicMasterModel.GetXor(excelData.TotalSpeed);
			searching        = BattleLogicMasterModel.GetXor(excelData.TotalSearching);
			hit              = BattleLogicMasterModel.GetXor(excelData.TotalHit);
			airplaneQuantity = BattleLogicMasterModel.GetXor(excelData.TotalAirplaneQuantity);
			hateRate         = BattleLogicMasterModel.GetXor(excelData.TotalHate);

			var crewIdArray             = excelData.CrewIdArray;
			var crewSkillIdMasterArr    = excelData.CrewSkillIdArray;
			var crewSkillFiringRateArr  = excelData.CrewSkillFiringRateArray;
			// CrewIdArray, CrewSkillIdArray and CrewSkillFiringRateArray are read in parallel by
			// index, so the two skill arrays must be at least as long as the id array. Each crew
			// member gets exactly one skill.
			for (var i = 0; i < crewIdArray.Length; i++)
			{
				crewList.Add(new EmbarkedCrewData(crewIdArray[i], crewSkillIdMasterArr[i], crewSkillFiringRateArr[i]));
			}

			foreach (var partsId in excelData.PartsIdArray)
			{
				// Unknown part ids are skipped; this path does not call SetPartsSkillList on the
				// part.
				var partsModel = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsMasterById(partsId);
				if (partsModel != null)
				{
					partsList.Add(partsModel);
				}
			}

			partsSkillList       = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillMasterListByPartsMasterList(partsList);
			partsSkillEffectList = SingletonClass<BattleLogicMasterModel>.Instance.GetPartsSkillEffectListByPartsSkillMasterList(partsSkillList);
			airplaneList         = BattleLogicPartsManager.GetAirplaneList(this);

			// ShipSkillLevelArray is indexed in parallel with ShipSkillIdArray and must be at
			// least as long.
			for (var i = 0; i < excelData.ShipSkillIdArray.Length; i++)
			{
				var masterId = excelData.ShipSkillIdArray[i];
				var level = excelData.ShipSkillLevelArray[i];
				ShipSkillList.Add(new ShipSkillData( masterId ,level));
			}
			hasArmorPiercingBullet = BattleLogicPartsManager.HasArmorPiercingBullet(this);
			hasGranadeBullet = BattleLogicPartsManager.HasGranadeBullet(this);
			hasEngine = BattleLogicPartsManager.HasEngine(this);
		}

		//=============================================================
		// vpeB
		//=============================================================

		/// <summary>
		///  [U[iMPj
		/// </summary>
		public bool IsPlayer
		{
			get
			{
				return this.isPlayer;
			}
		}

		/// <summary>
		///  ()ۑԍ
		/// </summary>
		public int Index
		{
			get
			{
				// Returns the plain value by passing the stored field through GetXor; the other
				// numeric getters below follow the same pattern.
				return BattleLogicMasterModel.GetXor(index);
			}
		}

		/// <summary>
		///  _{ID
		/// </summary>
		public int MasterId
		{
			get
			{
				return BattleLogicMasterModel.GetXor(masterId);
			}
		}

		/// <summary>
		///  _{
		/// </summary>
		public string Name
		{
			get
			{
				return this.name;
			}
		}

		/// <summary>
		///  x
		/// </summary>
		public int Level
		{
			get
			{
				return BattleLogicMasterModel.GetXor(level);
			}
		}

		/// <summary>
		/// XM
		/// </summary>
		public int Rarity
		{
			get
			{
				return BattleLogicMasterModel.GetXor(rarity);
			}
		}

		/// <summary>
		///  ΪޗpEVRtB[
		/// </summary>
		/// <value>The category.</value>
		public int  Category
		{
			get
			{
				return BattleLogicMasterModel.GetXor(category);
			}
		}

		/// <summary>
		/// ƍID
		/// </summary>
		public int CountryId
		{
			get
			{
				return BattleLogicMasterModel.GetXor(countryId);
			}
		}

		/// <summary>
		/// U^Cv(ˁA)
		/// </summary>
		public int AttackType
		{
			get
			{
				return BattleLogicMasterModel.GetXor(attackType);
			}
		}

		/// <summary>
		/// Cg[W(/u֘Aµ)
		/// </summary>
		public int ModelId
		{
			get
			{
				return BattleLogicMasterModel.GetXor(modelId);
			}
		}

		/// <summary>
		/// \͒l
		/// </summary>
		public int Capability
		{
			get
			{
				return BattleLogicMasterModel.GetXor(capability);
			}
		}

		/// <summary>
		/// ̗͒l
		/// </summary>
		public int MaxHp
		{
			get
			{
				return BattleLogicMasterModel.GetXor(maxHp);
			}
		}

		/// <summary>
		/// OƗ̗l
		/// </summary>
		public int BeforeHp
		{
			get
			{
				return BattleLogicMasterModel.GetXor(beforeHp);
			}
		}

		/// <summary>
		/// ݗ̗͒l
		/// </summary>
		public int Hp
		{
			get
			{
				return BattleLogicMasterModel.GetXor(hp);
			}
		}

		/// <summary>
		/// Βav
		/// </summary>
		public int FirePower
		{
			get
			{
				return BattleLogicMasterModel.GetXor(firePower);
			}
		}

		/// <summary>
		/// Βlh
		/// </summary>
		public int Defence
		{
			get
			{
				return BattleLogicMasterModel.GetXor(defence);
			}
		}

		/// <summary>
		/// ΒӐ\͒l
		/// </summary>
		public int Torpedo
		{
			get
			{
				return BattleLogicMasterModel.GetXor(torpedo);
			}
		}

		/// <summary>
		/// ΑΉ
		/// </summary>
		public int AntiAircraft
		{
			get
			{
				return BattleLogicMasterModel.GetXor(antiAircraft);
			}
		}

		/// <summary>
		/// ΐ
		/// </summary>
		public int AntiSubmarine
		{
			get
			{
				return BattleLogicMasterModel.GetXor(antiSubmarine);
			}
		}

		/// <summary>
		/// ͒l
		/// </summary>
		public int Speed
		{
			get
			{
				return BattleLogicMasterModel.GetXor(speed);
			}
		}

		/// <summary>
		/// T
		/// </summary>
		public int Searching
		{
			get
			{
				return BattleLogicMasterModel.GetXor(searching);
			}
		}

		/// <summary>
		/// ^
		/// </summary>
		public int Hit
		{
			get
			{
				return BattleLogicMasterModel.GetXor(hit);
			}
		}

		/// <summary>
		/// @
		/// </summary>
		public int AirplaneQuantity
		{
			get
			{
				return BattleLogicMasterModel.GetXor(airplaneQuantity);
			}
		}

		/// <summary>
		/// w^
		/// </summary>
		public int HateRate
		{
			get
			{
				return BattleLogicMasterModel.GetXor(hateRate);
			}
		}

		/// <summary>
		/// Ί񐔁iARt[ρj
		/// </summary>
		public int Contribution
		{
			get
			{
				// Returned as stored, because contribution is never passed through GetXor.
				return this.contribution;
			}
		}

		/// <summary>
		/// Cg[W
		/// </summary>
		public int ImageId
		{
			get
			{
				return this.imageId;
			}
		}

		/// <summary>
		/// 0`9999܂ł͎v~BG
		/// </summary>
		public bool IsShadowShip
		{
			get
			{
				// True only for image ids from 10000 to 19999; for example, 10000 gives true and
				// 20000 gives false.
				return (imageId >= 10000) && (imageId < 20000);
			}
		}

		/// <summary>
		/// p[cXg
		/// </summary>
		public List<BattleLogicMasterModel.PartsMaster> PartsList
		{
			get
			{
				// Returns the live list, so callers that modify it change this ship's parts.
				return this.partsList;
			}
		}

		/// <summary>
		///  ^S _partsList
		/// </summary>
		public List<BattleLogicMasterModel.PartsSkillMaster> PartsSkillList
		{
			get
			{
				return this.partsSkillList;
			}
		}

		/// <summary>
		///  ϊ _partsList
		/// </summary>
		public List<BattlePartsSkillEffect> PartsSkillEffectList
		{
			get
			{
				return this.partsSkillEffectList;
			}
		}

		/// <summary>
		///  _{ mPz5@܂œ܂gݍ킹
		/// </summary>
		public List<BattleAirplane> AirplaneList
		{
			get
			{
				return airplaneList;
			}
		}

		/// <summary>
		/// ZXg
		/// </summary>
		public List<ShipSkillData> ShipSkillList
		{
			get
			{
				return this.shipSkillList;
			}
		}

		/// <summary>
		/// ݏlXg
		/// </summary>
		public List<EmbarkedCrewData> CrewList
		{
			get
			{
				return this.crewList;
			}
		}

		/// <summary>
		/// X^XˁiΒaj
		/// </summary>
		public int UpdatedFirePower
		{
			get
			{
				// Base value plus the sum of every active FirePower modifier; for example, base
				// 100 with modifiers +20 and −5 gives 115. The other Updated* properties work the
				// same way with their own effect type.
				return FirePower
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.FirePower)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiΒlhj
		/// </summary>
		public int UpdatedDefence
		{
			get
			{
				return Defence
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.Defence)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiΒӐ\́j
		/// </summary>
		public int UpdatedTorpedo
		{
			get
			{
				return Torpedo
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.Torpedo)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiΑΉj
		/// </summary>
		public int UpdatedAntiAircraft
		{
			get
			{
				return AntiAircraft
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.AntiAircraft)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiΐΉj
		/// </summary>
		public int UpdatedAntiSubmarine
		{
			get
			{
				return AntiSubmarine
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.AntiSubmarine)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiˁjZ
		/// </summary>
		public int UpdatedSpeed
		{
			get
			{
				return Speed
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.Speed)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁiTZj
		/// </summary>
		public int UpdatedSearching
		{
			get
			{
				// Returns the base value; no effect type is summed for searching.
				return Searching;
			}
		}

		/// <summary>
		/// X^XˁiZj
		/// </summary>
		public int UpdatedHit
		{
			get
			{
				return Hit
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRate)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X^XˁΊw@j
		/// </summary>
		public int UpdatedAirplaneQuantity
		{
			get
			{
				// Returns the current base count only; crashes lower it through CrashAirplance or
				// DecreaseAirplaneCount.
				return AirplaneQuantity;
			}
		}

		/// <summary>
		/// X^Xˁiwj
		/// </summary>
		public int UpdatedHate
		{
			get
			{
				return HateRate
				+ statusComplementList.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.Hate)
				.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// V͌
		/// </summary>
		public int CannonAttackCriticalRate
		{
			get
			{
				// Sums the cannon-specific modifiers together with GiveCriticalRateAll, so an
				// "all" modifier counts toward each of the three attack critical rates.
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateCannon) ||
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// U͌
		/// </summary>
		public int TorpedoAttackCriticalRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateTorpedo) ||
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// XU͌
		/// </summary>
		public int AirplaneAttackCriticalRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateAirplane) ||
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// ώ͌
		/// </summary>
		public int ReceiveCriticalRate
		{
			get
			{
				// Only GiveCriticalRateAll entries count here. GetReceiveCriticalRate is a
				// separate value taken from the damage-state table.
				return statusComplementList
					.Where(x => x.Status == BattleLogicSkillManager.EffectTypeEnum.GiveCriticalRateAll)
					.Sum(x =>  x.EffectValue);
			}
		}

		/// <summary>
		/// V
		/// </summary>
		public int CannonHitRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateCannon) ||
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// Sums HitRateTorpedo and HitRateAll modifiers, like CannonHitRate and AirplaneHitRate.
		/// </summary>
		public int TorpedoHitRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateTorpedo)
						|| (x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X
		/// </summary>
		public int AirplaneHitRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateAirplane)
						|| (x.Status == BattleLogicSkillManager.EffectTypeEnum.HitRateAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// V
		/// </summary>
		public int CannonAvoidanceRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceCannon)
						|| (x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// ֓
		/// </summary>
		public int TorpedoAvoidanceRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceTorpedo)
						|| (x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// X
		/// </summary>
		public int AirplaneAvoidanceRate
		{
			get
			{
				return statusComplementList.Where(x =>
						(x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceAirplane)
						|| (x.Status == BattleLogicSkillManager.EffectTypeEnum.AvoidanceAll))
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// ZXg
		/// </summary>
		public int ShipSkillInvokeRate
		{
			get
			{
				// Sums ShipSkillRate modifiers; 0 when none are active.
				return statusComplementList.Where(x =>
					x.Status == BattleLogicSkillManager.EffectTypeEnum.ShipSkillRate)
					.Sum(x => x.EffectValue);
			}
		}

		/// <summary>
		/// The three flags are read-only after construction.
		/// </summary>
		public bool HasArmorPiercingBullet
		{
			get { return hasArmorPiercingBullet; }
		}

		public bool HasGranadeBullet
		{
			get { return hasGranadeBullet; }
		}

		public bool HasEngine
		{
			get { return hasEngine; }
		}

		//=============================================================
		// \bhinjmFj
		//=============================================================

		/// <summary>
		/// ρl
		/// </summary>
		public void AddContribution(int contribution)
		{
			// Adds to the plain running total; a negative argument lowers it.
			this.contribution += contribution;
		}

		/// <summary>
		/// ToGcŏ߁Ziꍇʂŏꍇ0)
		/// </summary>
		public int GetFirstCrew()
		{
			// Returns 0 when there is no crew; otherwise returns the CrewId of the first crew
			// member in list order.
			if (crewList.Count == 0)
			{
				return 0;
			}
			return crewList.Select(x => x.CrewId).FirstOrDefault();
		}

		/// <summary>
		/// Builds a new list on each call, with skills in crew order and then each crew member's
		/// skill order.
		/// </summary>
		public List<EmbarkedCrewData.CrewSkill> GetCrewSkillList()
		{
			var crewSkillList = new List<EmbarkedCrewData.CrewSkill>();
			foreach (var crewData in crewList)
			{
				crewSkillList.AddRange(crewData.CrewSkillList);
			}
			return crewSkillList;
		}

		/// <summary>
		/// X^Xlǉ
		/// </summary>
		public void AddStatusComplementData(int restTurn, BattleLogicSkillManager.EffectTypeEnum status, int effectValue, BattleLogicSkillManager.EffectLogicEnum logicType)
		{
			// Works out the amount to store once, when the modifier is added, so later changes to
			// base stats do not rescale it. With the Adding logic, effectValue is used as is.
			// Otherwise the listed stats treat effectValue as per-mille of the base (not Updated)
			// stat.
			var addingValue = 0;
			if (logicType == BattleLogicSkillManager.EffectLogicEnum.Adding)
			{
				addingValue = effectValue;
			}
			else
			{
				switch (status)
				{
				case BattleLogicSkillManager.EffectTypeEnum.FirePower:
					// For example, FirePower 250 and effectValue 200 give 250 × 200 / 1000 = 50.
					// Integer division truncates toward zero.
					addingValue = (FirePower * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.Defence:
					addingValue = (Defence * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.Torpedo:
					addingValue = (Torpedo * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.AntiAircraft:
					addingValue = (AntiAircraft * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.AntiSubmarine:
					addingValue = (AntiSubmarine * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.Speed:
					addingValue = (Speed * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.HitRate:
					addingValue = (Hit * effectValue) / 1000;
					break;
				case BattleLogicSkillManager.EffectTypeEnum.Hate:
					addingValue = (HateRate * effectValue) / 1000;
					break;
				// Types without a base stat, such as the rate modifiers, keep effectValue
				// unchanged even when the logic is not Adding.
				default:
					addingValue = effectValue;
					break;
				}
			}

			// Nothing merges modifiers: each call adds a separate entry, and all entries of a type
			// are summed.
			var effectData = new StatusComplementData(restTurn, status, addingValue);
			statusComplementList.Add(effectData);
		}

		/// <summary>
		/// X^Xlǉ
		/// </summary>
		public void AddSickData(int restTurn, BattleLogicSkillManager.EffectTypeEnum sick)
		{
			// Adds a new entry even when an ailment of the same type is already active.
			var effectData = new SickData(restTurn, sick);
			sickList.Add(effectData);
		}

		/// <summary>
		/// X^Xl폜
		/// </summary>
		public void RemoveSickData(BattleLogicSkillManager.EffectTypeEnum sick)
		{
			// Removes every entry of that ailment type at once, whatever turns remain.
			sickList.RemoveAll(x => x.Sick == sick);
		}
		
		/// <summary>
		/// ^[̎c^[
		/// </summary>
		public List<TurnEndEffectData> DecrementRestTurn()
		{
			// Runs once at turn end. Returns the events for display: fire damage first, then any
			// automatic recoveries.
			var turnEndEffectDatas = new List<TurnEndEffectData>();
			
			// Xc^[1
			foreach (var statusData in statusComplementList)
			{
				statusData.DecrementRestTurn();
			}
			// Entries reaching 0 or below are dropped right after the decrement, so a modifier
			// added with restTurn 1 ends at the first turn end.
			statusComplementList.RemoveAll(x => x.IsRestTurnZero());

			// Xc^[1
			foreach (var sickData in sickList)
			{
				sickData.DecrementRestTurn();
			}
			// Ailments expire the same way, before fire damage is worked out, so a fire in its
			// last turn deals no damage.
			sickList.RemoveAll(x => x.IsRestTurnZero());

			// ^[̒Xʏ
			const int firePerCent = 15;
			var hpDown = 0;
			// Only the single longest-burning fire deals damage, even when several Firespread
			// entries are active.
			var fireData = GetOldestFireData();
			if (fireData != null)
			{
				// Damage grows with burn time: 15% of MaxHp per past turn. For example, MaxHp 1000
				// and PastTurn 2 give 1000 × 15 × 2 / 100 = 300.
				hpDown = (MaxHp * firePerCent * fireData.PastTurn) / 100;
				// GetDamage clamps HP at 0 and updates beforeHp. Its capped return value is not
				// used, so the reported damage below can exceed the HP that was left.
				GetDamage(hpDown);

				turnEndEffectDatas.Add(new TurnEndEffectData(3, BattleSDActionType.SickDamage, hpDown));
			}

			// A ship sunk by the fire damage gets no recovery roll.
			if (IsAlive())
			{
				const int recoverRate = 200;

				// Βj
				if (IsFire())
				{
					// Fire and Break each get an independent CheckRandom(200) roll. A success
					// removes every entry of that ailment and adds one recovery event.
					if (BattleLogicMasterModel.CheckRandom(recoverRate))
					{
						RemoveSickData(BattleLogicSkillManager.EffectTypeEnum.Firespread);
						turnEndEffectDatas.Add(new TurnEndEffectData(1, BattleSDActionType.AutoHealSick, 0));
					}
				}
				// Ci󃂁[hj
				if (IsBroken())
				{
					if (BattleLogicMasterModel.CheckRandom(recoverRate))
					{
						RemoveSickData(BattleLogicSkillManager.EffectTypeEnum.Break);
						turnEndEffectDatas.Add(new TurnEndEffectData(1, BattleSDActionType.AutoHealSick, 0));
					}
				}
			}
			return turnEndEffectDatas;
		}

		/// <summary>
		/// Picks the correction row by damage state: index 2 for heavy damage, index 1 for medium,
		/// index 0 for any other state. DamagedCorrectionList therefore needs at least three
		/// entries.
		/// </summary>
		BattleLogicMasterModel.DamagedCorrection GetDamagedCorrection()
		{
			var damageState = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(MaxHp, Hp);

			if (damageState == BattleDamageState.HighDamaged)
			{
				return SingletonClass<BattleLogicMasterModel>.Instance.DamagedCorrectionList[2];
			}
			else if (damageState == BattleDamageState.MediumDamaged)
			{
				return SingletonClass<BattleLogicMasterModel>.Instance.DamagedCorrectionList[1];
			}
			return SingletonClass<BattleLogicMasterModel>.Instance.DamagedCorrectionList[0];
		}

		/// <summary>
		/// Uses the first hate entry whose source category is this ship's Category. Returns 0 when
		/// there is no such entry, which IsAttackableToTarget treats as "cannot target".
		/// </summary>
		public int GetRelativeHateByShipCategory(int shipCategory)
		{
			var relativeHate = SingletonClass<BattleLogicMasterModel>.Instance.ShipReletiveHateList
		                   .Where(x => x.FromShipCategory == this.Category)
		                   .FirstOrDefault();
		    if (relativeHate != null)
		    {
		    	return relativeHate.GetToShipCategoryHate(shipCategory);
		    }
		    return 0;
		}	
		
		/// <summary>
		/// íނǂ\// ݉ғ̎킩͈͂21/22͕oJ݂dl
		/// </summary>
		/// <returns><c>true</c> if this instance is battle ship; otherwise, <c>false</c>.</returns>
		public bool IsBattleShip()
		{
			// Category codes checked by these helpers: 1 battleship, 2 carrier, 3 heavy cruiser, 4
			// light cruiser, 5 destroyer, 6 submarine. Other codes match none of them.
			return Category == 1;
		}
		
		public bool IsAirCarrier()
		{
			return Category == 2;
		}

		public bool IsHeavyCruiser()
		{
			return Category == 3;
		}

		public bool IsLightCruiser()
		{
			return Category == 4;
		}

		public bool IsDestroyer()
		{
			return Category == 5;
		}

		public bool IsSubmarine()
		{
			return Category == 6;
		}

		/// <summary>
		/// 󂯂_[WʂԂ ݂̑kĂ
		/// </summary>
		public int GetDamage(int damage)
		{
			// s̎ɎgƂ̈
			beforeHp = hp;

			// dl͑k͂Ȃ (damage > Hpj
			var afterHp = Hp - damage;
			// HP never goes below 0. For example, Hp 40 and damage 100 leave Hp 0.
			if (afterHp < 0)
			{
				afterHp = 0;
			}
			hp = BattleLogicMasterModel.GetXor(afterHp);

			// Returns the damage actually absorbed, capped at the HP before the hit; in the
			// example above it returns 40.
			return damage > BeforeHp ? BeforeHp : damage;
		}

		/// <summary>
		/// ̗͂Ă
		/// </summary>
		public void Heal(int value)
		{
			// s̎ɎgƂ̈
			beforeHp = hp;

			// HP is capped at MaxHp, and beforeHp is updated just as in GetDamage.
			var afterHp = Hp + value;
			if (afterHp > MaxHp)
			{
				afterHp = MaxHp;
			}
			hp = BattleLogicMasterModel.GetXor(afterHp);
		}

		/// <summary>
		/// ݂̑ϋv̏Ԃ擾
		/// </summary>
		public BattleDamageState GetDamageState()
		{
			// Compares the HP fraction with the BattleCommonUtility thresholds from worst to best,
			// so the first threshold the fraction falls under decides the state; 0 HP is Sank.
			var damageRate = (float)Hp / (float)MaxHp;

			// `
			if (damageRate <= 0)
			{
				return BattleDamageState.Sank;
			}
			// jj
			if (damageRate <= BattleCommonUtility.HIGH_DAMAGED_RATE)
			{
				return BattleDamageState.HighDamaged;
			}
			// jj
			if (damageRate <= BattleCommonUtility.MEDIUM_DAMAGED_RATE)
			{
				return BattleDamageState.MediumDamaged;
			}
			// []jj
			if (damageRate <= BattleCommonUtility.LOW_DAMAGED_RATE)
			{
				return BattleDamageState.LowDamaged;
			}
			// 
			return BattleDamageState.Normal;
		}

		/// <summary>
		/// jj
		/// </summary>
		public void AvoidSinking()
		{
			// Sets HP to exactly 1 without touching beforeHp.
			hp = BattleLogicMasterModel.GetXor(1);
		}

		/// <summary>
		/// H`j
		/// </summary>
		public int CrashAirplance(int crashJudgeValue, BattleLogicShipData attackerShipData)
		{
			// Only carriers lose planes here; other ships return 0 and keep their count.
			if (IsAirCarrier())
			{
				var crashPlaneCount = 0;
				for (var count = 0; count < AirplaneQuantity; count++)
				{
					// Each plane gets its own roll at (attacker AntiAircraft − crashJudgeValue) ×
					// 10. For example, AntiAircraft 30 and a judge value of 20 give
					// CheckRandom(100) per plane.
					var complement =  (attackerShipData.AntiAircraft - crashJudgeValue) * 10;
					if (BattleLogicMasterModel.CheckRandom(complement))
					{
						crashPlaneCount++;
					}
				}

				// The clamp keeps the stored count at 0 or more.
				var planeCount = AirplaneQuantity - crashPlaneCount;
				if (planeCount < 0)
				{
					planeCount = 0;
				}
				airplaneQuantity = BattleLogicMasterModel.GetXor(planeCount);
				// Returns how many planes crashed so the caller can report it.
				return crashPlaneCount;
			}
			return 0;
		}

		/// <summary>
		/// @@̌J~cƉԂpj 
		/// </summary>
		public void DecreaseAirplaneCount(int crashAirplaneCount)
		{
			// Unlike CrashAirplance, this applies to any category and clamps the result at 0.
			var planeCount = AirplaneQuantity;
			planeCount -= crashAirplaneCount;
			if (planeCount  < 0)
			{
				planeCount = 0;
			}
			airplaneQuantity = BattleLogicMasterModel.GetXor(planeCount);
		}

		/// <summary>
		/// ([˗@Jbgj 
		/// </summary>
		public int GetReceiveCriticalRate()
		{
			// Taken from the damage-state correction table, separate from the modifier-based
			// ReceiveCriticalRate property.
			return GetDamagedCorrection().ReceiveCriticalRate;
		}

		/// <summary>
		/// ΒXĔ邩H
		/// </summary>
		public bool IsFire()
		{
			// True while at least one Firespread entry remains.
			return sickList.Any(x => x.Sick == BattleLogicSkillManager.EffectTypeEnum.Firespread);
		}

		/// <summary>
		/// ΒXŗ^[߂̎Ԃꋓf[^Ԃ
		/// </summary>
		public SickData GetOldestFireData()
		{
			// The entry with the largest PastTurn, or null when the ship is not burning.
			var fireData = sickList
				.Where(x => x.Sick == BattleLogicSkillManager.EffectTypeEnum.Firespread)
				.OrderByDescending(x => x.PastTurn)
				.FirstOrDefault();
			return fireData;
		}

		/// <summary>
		/// Ci󃂁[hĂH@
		/// </summary>
		/// <returns></returns>
		public bool IsBroken()
		{
			return sickList.Any(x => x.Sick == BattleLogicSkillManager.EffectTypeEnum.Break);
		}

		/// <summary>
		/// sdA
		/// </summary>
		public bool IsAlive()
		{
			// True while Hp is above 0.
			return (Hp > 0);
		}

		/// <summary>
		/// 揇UŃ^[ɍXuł邩H
		///  ݉җpAXŌy[WőΪ
		/// </summary>
		public bool IsFirstAttackable()
		{
			// Only carriers can attack first, and only when the battlefield allows aircraft, the
			// ship has planes left and airplaneList is not empty. When BattleFieldData is null,
			// aircraft are allowed.
			if (IsAirCarrier())
			{
				// utB[h݌Ԏ͖
				if (SingletonClass<BattleModel>.Instance.BattleFieldData != null && SingletonClass<BattleModel>.Instance.BattleFieldData.IsEnableAirplane == false)
				{
					return false;
				}
				return ((Category == 2) && (AirplaneQuantity > 0) && (airplaneList.Count > 0));
			}
			return false;
		}

		/// <summary>
		/// UŃ^[ɍXuł邩H
		/// </summary>
		public bool IsAttackable()
		{
			// OXʏA[͍Uł
			if (IsBroken() && BattleLogicMasterModel.CheckRandom(500))
			{
				// Reached only when the ship is broken and the CheckRandom(500) roll succeeds;
				// ships that are not broken never roll.
				VELBEVEX.LHDebug.Log(string.Format("▼{0}は破損しているため攻撃不可", Name));
				return false;
			}

			// ݉gUAXpײݍbgŖȂꍇݍ킹Ă΍U\
			if(IsAirCarrier())
			{
				// A carrier needs both a positive plane count and a non-empty airplaneList.
				var result = ((AirplaneQuantity > 0) && (airplaneList.Count > 0));
				if (result == false)
				{
					VELBEVEX.LHDebug.Log(string.Format("▼{0}は航空機がいないため攻撃不可", Name));
				}

				// utB[h݌Ԏ͖
				if (SingletonClass<BattleModel>.Instance.BattleFieldData != null && SingletonClass<BattleModel>.Instance.BattleFieldData.IsEnableAirplane == false)
				{
					// The battlefield check can block a carrier even when it has planes; in that
					// case both log lines may be written.
					VELBEVEX.LHDebug.Log(string.Format("▼{0}はフィールド条件により攻撃不可", Name));
					return false;
				}
				
				return result;
			}
			// Non-carriers that pass the broken check can always attack.
			return true;
		}
		
		/// <summary>
		/// Ώۂ̊UUD̏ǉ
		/// </summary>
		/// <returns></returns>
		public bool IsAttackableToTarget( BattleLogicShipData targetShipData )
		{
			// The ship can target another only when the relative hate toward the target's category
			// is positive.
			var hate = GetRelativeHateByShipCategory(targetShipData.Category);
			if (hate <= 0)
			{
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// UZoByAFbgj
		/// </summary>
		public AttackInfoStruct GetAttackPower(BattleLogicShipData targetShipData,int engageTypeRate, int airSuperiorityRate,int skillAttackType = 0)
		{
			// Chooses the stat in a fixed order: carrier, then submarine target, then cannon (when
			// skillAttackType is 1 or fire power beats torpedo), else torpedo. Equal fire power
			// and torpedo choose torpedo. The sdAttackType codes 1 to 4 record which branch ran.
			int attackPower = 0;
			int sdAttackType = 0;

			// Zï݉Ҍň݉͂gp
			if (IsAirCarrier())
			{
				// Carrier power is Updated fire power scaled per-mille by airSuperiorityRate, with
				// no damage-state correction.
				attackPower = (UpdatedFirePower * airSuperiorityRate) / 1000;
				sdAttackType = 3;
			}
			// U͂gpi↑͂Ώہj
			else if (targetShipData.IsSubmarine())
			{
				// Against submarines, anti-submarine power is used unscaled by damage state, even
				// when skillAttackType asks for cannon.
				attackPower = UpdatedAntiSubmarine;
				sdAttackType = 4;
			}
			// ΒΒU~pZڍׂ̏j
			else if (skillAttackType == 1 || UpdatedFirePower > UpdatedTorpedo)
			{
				attackPower = UpdatedFirePower;
				// Scaled per-mille by the damage-state cannon rate.
				attackPower = (attackPower * GetDamagedCorrection().CannonAttackRate) / 1000;
				sdAttackType = 1;
			}
			// ΒӐ\3eXStCvΉ j
			else
			{
				attackPower = UpdatedTorpedo;
				attackPower = (attackPower * GetDamagedCorrection().TorpedoAttackRate) / 1000;
				sdAttackType = 2;
			}

			// ΏۃLN^Ƌȁ{ZŒ
			var categoryCorrection = SingletonClass<BattleLogicMasterModel>.Instance.ShipCategoryCorrectionList
				.Where(x => x.FromShipCategory == Category).FirstOrDefault();
			// When no correction row exists for this ship's category, the category step is
			// skipped. When the row exists but the target's category is outside 1 to 6, the rate
			// stays 1000, which leaves the power unchanged.
			if (categoryCorrection != null)
			{
				var categoryRate = 1000;
				switch (targetShipData.Category)
				{
				case 1:
					categoryRate = categoryCorrection.AttackRateBb;
					break;
				case 2:
					categoryRate = categoryCorrection.AttackRateCv;
					break;
				case 3:
					categoryRate = categoryCorrection.AttackRateCa;
					break;
				case 4:
					categoryRate = categoryCorrection.AttackRateCl;
					break;
				case 5:
					categoryRate = categoryCorrection.AttackRateDd;
					break;
				case 6:
					categoryRate = categoryCorrection.AttackRateSs;
					break;
				}
				// For example, power 200 with category rate 1200 gives 240. An engageTypeRate of
				// 900 then gives 216, and each step truncates.
				attackPower = (attackPower * categoryRate) / 1000;
			}

			// G̊êA
			attackPower = (attackPower * engageTypeRate) / 1000;

			return new AttackInfoStruct
			{
				AttackPower = attackPower,
				SdAttackType = sdAttackType
			};
		}


		
		/// <summary>
		/// 攻撃タイプ(どのパラメータを使って攻撃するか）を取得する
		/// </summary>
		public BattleSDAttackType GetAttackType(BattleLogicShipData targetShipData, int skillAttackType = 0)
		{
			// Chooses the attack type in the same order as GetAttackPower, but is stricter about
			// the skill code. A carrier given code 1 or 2 gets None here, while GetAttackPower
			// still computes carrier power.
			if (IsAirCarrier())
			{// 航空機から
				if ( skillAttackType == 0 || skillAttackType == 3 )
				{
					return  BattleSDAttackType.AirplaneBomb;
				}
				return BattleSDAttackType.None;
			}
			else if (targetShipData.IsSubmarine())
			{// 潜水艦から
				if (skillAttackType == 0 || skillAttackType == 4)
				{
					return BattleSDAttackType.DepthCharge;
				}
				return BattleSDAttackType.None;

			}
			// 使用する火力適正とか
			if ( skillAttackType == 0 )
			{
				// Equal fire power and torpedo choose Torpedo, matching GetAttackPower.
				if( UpdatedFirePower > UpdatedTorpedo )
				{
					return BattleSDAttackType.Cannon;
				}
				return BattleSDAttackType.Torpedo;
			}

			if ( skillAttackType == 1 )
			{
				return BattleSDAttackType.Cannon;
			}
			else if ( skillAttackType == 2 )
			{
				return BattleSDAttackType.Torpedo;
			}
			// Skill codes other than 0, 1 and 2 give None for non-carriers that are not attacking
			// a submarine.
			return BattleSDAttackType.None;
		}

		/// <summary>
		/// U^Cv\´̒lԂ
		/// </summary>
		public int GetBasicPower(BattleSDAttackType attackType,int engageTypeRate, int airSuperiorityRate)
		{
			// Same stat choice and damage-state scaling as GetAttackPower, but for a type decided
			// earlier, for example by GetAttackType. Category correction is left to
			// GetCategoryShipCorrectionRate, and a None type gives 0.
			int attackPower = 0;
			switch (attackType)
			{
			// HU or UƁiItc̏݉Ўgpɒځj
			case BattleSDAttackType.Cannon:
				attackPower = UpdatedFirePower;
				attackPower = (attackPower * GetDamagedCorrection().CannonAttackRate) / 1000;
				break;
			// U
			case BattleSDAttackType.Torpedo:
				attackPower = UpdatedTorpedo;
				attackPower = (attackPower * GetDamagedCorrection().TorpedoAttackRate) / 1000;
				break;
			// U
			case BattleSDAttackType.AirplaneBomb:
				attackPower = (UpdatedFirePower * airSuperiorityRate) / 1000;
				break;
			// U
			case BattleSDAttackType.DepthCharge:
				attackPower = UpdatedAntiSubmarine;
				break;
			default :
				break;
			}

			// G̊ȁʏ݉Znp
			return (attackPower * engageTypeRate) / 1000;
		}

		/// <summary>
		/// ΏۃLN^Ƃ̈Z
		/// </summary>
		public int GetCategoryShipCorrectionRate(BattleLogicShipData targetShipData)
		{
			// ΏۃLN^Ƌȁ{ZŒ
			var categoryCorrection = SingletonClass<BattleLogicMasterModel>.Instance.ShipCategoryCorrectionList
				.Where(x => x.FromShipCategory == Category).FirstOrDefault();
			// Returns per-mille 1000 when there is no row for this ship's category or the target's
			// category is outside 1 to 6.
			var categoryRate = 1000;
			if (categoryCorrection != null)
			{
				switch (targetShipData.Category)
				{
				case 1:
					categoryRate = categoryCorrection.AttackRateBb;
					break;
				case 2:
					categoryRate = categoryCorrection.AttackRateCv;
					break;
				case 3:
					categoryRate = categoryCorrection.AttackRateCa;
					break;
				case 4:
					categoryRate = categoryCorrection.AttackRateCl;
					break;
				case 5:
					categoryRate = categoryCorrection.AttackRateDd;
					break;
				case 6:
					categoryRate = categoryCorrection.AttackRateSs;
					break;
				}
			}
			return categoryRate;
		}


		public void OutputDebugString(bool isShowSubInfo = false)
		{
			// Empty
		}

		public string GetStatusString()
		{
			// Each stat shows as base(updated); searching, aircraft count and hate are not
			// included.
			return    "火:" + FirePower     + "(" + UpdatedFirePower     + ")"
					+ ",防:" + Defence      + "(" + UpdatedDefence      + ")"
					+ ",雷:" + Torpedo      + "(" + UpdatedTorpedo      + ")"
					+ ",対空:" + AntiAircraft + "(" + UpdatedAntiAircraft + ")"
					+ ",対潜:" + AntiSubmarine + "(" + UpdatedAntiSubmarine+ ")"
					+ ",速力:" + Speed         + "(" + UpdatedSpeed        + ")"
					+ ",命中:" + Hit           + "(" + UpdatedHit          + ")";
		}

		/// <summary>
		/// UZoAbvpXbNpBCiXX^XZpj
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
		public struct AttackInfoStruct
		{
			/// <summary>
			/// Per-mille-scaled attack power as computed by GetAttackPower.
			/// </summary>
			public int AttackPower { get; set; }
			/// <summary>
			/// 1 cannon, 2 torpedo, 3 carrier aircraft, 4 anti-submarine, following
			/// GetAttackPower's branches.
			/// </summary>
			public int SdAttackType { get; set; }
		}

		/// <summary>
		/// One attack skill of a ship; all numeric values are held through GetXor.
		/// </summary>
		public class ShipSkillData
		{
			//=============================================================
			// vpeB
			//=============================================================

			int masterId;
			string name;
			int timing;
			int level;
			int firingRate;
			int attackType;

			//=============================================================
			// RXgN^ 
			//=============================================================

			public ShipSkillData(int masterId, int level)
			{
				this.masterId = BattleLogicMasterModel.GetXor(masterId);
				this.level = BattleLogicMasterModel.GetXor(level);		// ItZbghȂ̂

				// The lookup uses the plain MasterId. When no master entry exists, name stays null
				// and timing, firingRate and attackType keep their default field values.
				var shipSkillMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetShipSkillMasterById(MasterId);
				if (shipSkillMaster != null)
				{
					name = shipSkillMaster.Name;
					timing = BattleLogicMasterModel.GetXor(shipSkillMaster.Timing);
					firingRate = BattleLogicMasterModel.GetXor ( shipSkillMaster.FiringRateInit);
					attackType = BattleLogicMasterModel.GetXor ( shipSkillMaster.AttackType);
				}
			}

			//=============================================================
			// Getter
			//=============================================================

			public int MasterId
			{
				get
				{
					return BattleLogicMasterModel.GetXor(masterId);
				}
			}

			public int Timing
			{
				get
				{
					return BattleLogicMasterModel.GetXor(timing);
				}
			}

			/// <summary>
			/// ʏ > 1 > 2 > 3Zj
			/// </summary>
			/// <value>The level.</value>
			public int Level
			{
				get
				{
					return BattleLogicMasterModel.GetXor(level);
				}
			}

			public int FiringRate
			{
				get
				{
					return BattleLogicMasterModel.GetXor(firingRate);
				}
			}

			/// <summary>
			/// ʏ > 1 > 2 > 3Zj
			/// </summary>
			public int AttackType
			{
				get
				{
					return BattleLogicMasterModel.GetXor(attackType);
				}
			}

			//=============================================================
			// \bhinjmFj
			//=============================================================

			/// <summary>
			/// Zerj
			/// </summary>
			public bool IsInvoked(int correctValue)
			{
				// Rolls CheckRandom with the skill's current rate plus the caller's correction,
				// which may be negative.
				return BattleLogicMasterModel.CheckRandom(FiringRate + correctValue);
			}

			/// <summary>
			/// Z[
			/// </summary>
			public void DecreaseFiringRate()
			{
				// Keeps 20% of the current rate, truncated; for example, 55 becomes 11. Repeated
				// calls compound, so 55 becomes 11 and then 2.
				var rate = (int)(FiringRate * 0.2f);
				firingRate = BattleLogicMasterModel.GetXor(rate);
			}

			public override string ToString()
			{
				// The line includes the name looked up at construction, which may be null.
				return string.Format("-ShipSkill : {0},{1},{2},{3},{4}",
					MasterId,  name, Timing, Level, FiringRate);
			}
		}

		/// <summary>
		/// Xf[^
		/// </summary>
		public class StatusComplementData
		{
			//=============================================================
			// ϐ`
			//=============================================================

			int restTurn;
			BattleLogicSkillManager.EffectTypeEnum statusType;
			int effectValue;

			//=============================================================
			// RXgN^
			//=============================================================

			public StatusComplementData( int restTurn, BattleLogicSkillManager.EffectTypeEnum statusType, int effectValue)
			{
				// The effect type is stored plain; the turn count and value go through GetXor.
				this.restTurn    = BattleLogicMasterModel.GetXor(restTurn);
				this.statusType  = statusType;
				this.effectValue = BattleLogicMasterModel.GetXor(effectValue);
			}

			//=============================================================
			// Getter
			//=============================================================

			/// <summary>
			/// jbgȂ0j
			/// </summary>
			/// <value>The rest turn.</value>
			public int RestTurn
			{
				get
				{
					return BattleLogicMasterModel.GetXor(restTurn);
				}
			}

			/// <value>The status.</value>
			public BattleLogicSkillManager.EffectTypeEnum Status
			{
				get
				{
					return statusType;
				}
			}

			/// <summary>
			/// Z͒l
			/// </summary>
			public int EffectValue
			{
				get
				{
					return BattleLogicMasterModel.GetXor(effectValue);
				}
			}

			//=============================================================
			// \bhinjmFj
			//=============================================================

			/// <summary>
			/// ̗ʂ炷
			/// </summary>
			public void DecrementRestTurn()
			{
				// Goes below 0 when called on an entry already at 0; IsRestTurnZero still treats
				// that as expired.
				var calc = RestTurn - 1;
				restTurn = BattleLogicMasterModel.GetXor(calc);
			}
			
			/// <summary>
			/// jbg܂ł-łonZ^[̒lςȂ̂ŁjbgI
			/// </summary>
			public bool IsRestTurnZero()
			{
				// Treats any count of 0 or below as finished.
				return (RestTurn <= 0);
			}
		}


		/// <summary>
		/// ^Xf[^
		/// </summary>
		public class SickData
		{
			//=============================================================
			// ϐ`
			//=============================================================

			int restTurn;
			BattleLogicSkillManager.EffectTypeEnum sickType;
			int pastTurn;

			//=============================================================
			// RXgN^
			//=============================================================

			public SickData( int restTurn, BattleLogicSkillManager.EffectTypeEnum sickType)
			{
				this.restTurn = BattleLogicMasterModel.GetXor(restTurn);
				this.sickType = sickType;
				// The burn-time counter starts at 0 and rises by 1 with each DecrementRestTurn.
				pastTurn      = BattleLogicMasterModel.GetXor(0);
			}

			//=============================================================
			// Getter
			//=============================================================

			/// <summary>
			/// jbgȂ0j
			/// </summary>
			/// <value>The rest turn.</value>
			public int RestTurn
			{
				get
				{
					return BattleLogicMasterModel.GetXor(restTurn);
				}
			}

			/// <value>The sick.</value>
			public BattleLogicSkillManager.EffectTypeEnum Sick
			{
				get
				{
					return sickType;
				}
			}

			/// <summary>
			/// ߋ̌o
			/// </summary>
			public int PastTurn
			{
				get
				{
					return BattleLogicMasterModel.GetXor(pastTurn);
				}
			}

			//=============================================================
			// \bhinjmFj
			//=============================================================

			/// <summary>
			/// c^[-ꏄZԂƓŒʉߎԂ炷
			/// </summary>
			public void DecrementRestTurn()
			{
				// One call both shortens the remaining turns and lengthens the past turns, so
				// their sum stays the same.
				var calc = RestTurn - 1;
				restTurn = BattleLogicMasterModel.GetXor(calc);
				calc = PastTurn + 1;
				pastTurn = BattleLogicMasterModel.GetXor(calc);
			}

			/// <summary>
			/// jbg܂ł-łonZ^[̒lςȂ̂ŁjbgI
			/// </summary>
			public bool IsRestTurnZero()
			{
				// Treats any remaining count of 0 or below as finished; DecrementRestTurn on the
				// ship removes such entries.
				return (RestTurn <= 0);
			}
		}


		/// <summary>
		/// ݏlf[^
		/// </summary>
		public class EmbarkedCrewData
		{
			//=============================================================
			// ϐ`
			//=============================================================

			int crewId;
			string name;
			private List<CrewSkill> crewSkillList = new List<CrewSkill>();

			//=============================================================
			// RXgN^
			//=============================================================

			public EmbarkedCrewData(int crewId, int skillId, int firingRate)
			{
				// Spreadsheet path: one skill is created at once and no name lookup is done, so
				// Name stays null.
				this.crewId = BattleLogicMasterModel.GetXor(crewId);
				crewSkillList.Add(new CrewSkill(crewId, skillId, firingRate));
			}

			public EmbarkedCrewData(int crewId)
			{
				this.crewId = BattleLogicMasterModel.GetXor(crewId);

				// The master lookup sets Name when the crew id is found; skills are added
				// afterwards through AddCrewSkill.
				var crewMaster = SingletonClass<BattleLogicMasterModel>.Instance.GetCrewMasterById(crewId);
				if (crewMaster != null)
				{
					name = crewMaster.Name;
				}

			}

			//=============================================================
			// Getter
			//=============================================================

			public int CrewId
			{
				get
				{
					return BattleLogicMasterModel.GetXor(crewId);
				}
			}

			public string Name
			{
				get
				{
					return name;
				}
			}

			public List<CrewSkill> CrewSkillList
			{
				get
				{
					return crewSkillList;
				}
			}

			public void AddCrewSkill(int skillId, int firingRate)
			{
				// Passes the plain CrewId, and CrewSkill applies GetXor to it again on its own.
				var crewSkill = new CrewSkill(CrewId, skillId, firingRate);
				crewSkillList.Add(crewSkill);
			}

			public override string ToString()
			{
				return string.Format("-Crew: {0},{1}", CrewId, Name);
			}

			public class CrewSkill
			{
				int crewId;
				int skillId;
				int firingRate;

				/// <summary>
				/// All three values are stored through GetXor and read back through it by the
				/// getters.
				/// </summary>
				public CrewSkill(int crewId, int skillId, int firingRate)
				{
					this.crewId = BattleLogicMasterModel.GetXor(crewId);
					this.skillId = BattleLogicMasterModel.GetXor(skillId);
					this.firingRate = BattleLogicMasterModel.GetXor(firingRate);
				}

				public int CrewId
				{
					get
					{
						return BattleLogicMasterModel.GetXor(crewId);
					}
				}

				public int SkillId
				{
					get
					{
						return BattleLogicMasterModel.GetXor(skillId);
					}
				}

				public int FiringRate
				{
					get
					{
						return BattleLogicMasterModel.GetXor(firingRate);
					}
				}

				public override string ToString()
				{
					return string.Format("--CrewSkill:{0},{1},{2}", CrewId, SkillId, FiringRate);
				}
			}
		}

		/// <summary>
		///  bV[G[{_[Wf[^
		/// </summary>
		public class TurnEndEffectData
		{
			/// <summary>
			/// One turn-end event for display: an effect id, the SD action to play and the damage,
			/// which is 0 for recoveries.
			/// </summary>
			public TurnEndEffectData(int uiEffectId, BattleSDActionType sdActionType, int damage)
			{
				UiEffectId = uiEffectId;
				SDActionType = sdActionType;
				Damage = damage;
			}

			/// <summary>
			///  ID
			/// </summary>
			public int UiEffectId { get; set; }
			
			/// <summary>
			/// SDA[VtOID
			/// </summary>
			public BattleSDActionType SDActionType { get; set; }
			
			/// <summary>
			/// _[W
			/// </summary>
			public int Damage { get; set; }
		}
	}
}
