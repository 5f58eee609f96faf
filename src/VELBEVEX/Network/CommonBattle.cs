/*
 * Describes the data for one battle: the player's fleet, the enemy fleet, the field conditions,
 * and a MasterData bundle of lookup and correction tables. Every class is marked Serializable and
 * keeps its values in private SerializeField fields, so Unity's serializer can fill them by field
 * name, and other code reads them only through getter properties. No member computes anything. The
 * types connect only by nesting: fleets hold arrays of ships, ships hold attack skills, part ids
 * and crews, and crews hold crew skills. Ships, crews and parts carry ids that sit beside master
 * entries with a MasterId, but nothing here joins them.
 */
namespace VELBEVEX.Network
{
	using System;
	using UnityEngine;

	/// <summary>
	/// Has no fields or methods of its own and only encloses the nested types. Full names such as
	/// CommonBattle.PlayerData.ShipData and CommonBattle.EnemyData.ShipData therefore stay distinct
	/// even though their short names match.
	/// </summary>
	public class CommonBattle
	{

		/// <summary>
		/// One side's fleet setup, with flagship and friend skill text plus a ship list. No class
		/// here has a setter or constructor, so values arrive only through serialization or
		/// reflection, and once filled they stay fixed for ordinary callers.
		/// </summary>
		[System.Serializable]
		public class PlayerData
		{
			/// <summary>
			/// Each snake_case field name is the key Unity's serializer matches. Renaming a field
			/// means data written under the old name no longer fills it, and the property keeps
			/// returning the C# default.
			/// </summary>
			[SerializeField]
			private int icon_id;
			public int IconId { get { return icon_id; } }

			[SerializeField]
			private int voice_type;
			public int VoiceType { get { return voice_type; } }

			[SerializeField]
			private int formation_id;
			public int FormationId { get { return formation_id; } }

			[SerializeField]
			private int flagship_skill_id;
			public int FlagshipSkillId { get { return flagship_skill_id; } }

			[SerializeField]
			private string flagship_skill_name;
			/// <summary>
			/// The name and effect strings are kept beside the numeric FlagshipSkillId. Nothing
			/// here checks that the text describes that id.
			/// </summary>
			public string FlagshipSkillName { get { return flagship_skill_name; } }

			[SerializeField]
			private string flagship_skill_effect;
			public string FlagshipSkillEffect { get { return flagship_skill_effect; } }

			[SerializeField]
			private int friend_skill_id;
			public int FriendSkillId { get { return friend_skill_id; } }

			[SerializeField]
			private string friend_skill_name;
			public string FriendSkillName { get { return friend_skill_name; } }

			[SerializeField]
			private string friend_skill_effect;
			public string FriendSkillEffect { get { return friend_skill_effect; } }

			/// <summary>
			/// ShipList hands out the array itself, not a copy. A caller that replaces an element
			/// changes what every other reader of this PlayerData sees.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData[] ship_list;
			public global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData[] ShipList { get { return ship_list; } }

			/// <summary>
			/// A bool that stays false under C# defaults unless the data sets it.
			/// </summary>
			[SerializeField]
			private bool is_skip;
			public bool IsSkip { get { return is_skip; } }


			/// <summary>
			/// One ship in the player's fleet. It has the same fields as EnemyData.ShipData but is
			/// a separate type, so a method written for one will not accept the other, and a field
			/// added to one is not added to the other.
			/// </summary>
			[System.Serializable]
			public class ShipData
			{
				/// <summary>
				/// A stored value, not the ship's position in ShipList. Nothing here checks that
				/// the two agree, so a maintainer can't assume ShipList[2].Index == 2.
				/// </summary>
				[SerializeField]
				private int index;
				public int Index { get { return index; } }

				/// <summary>
				/// MasterData has no ship master list, so this id is not resolved by any type in
				/// this set.
				/// </summary>
				[SerializeField]
				private int master_id;
				public int MasterId { get { return master_id; } }

				[SerializeField]
				private int level;
				public int Level { get { return level; } }

				[SerializeField]
				private int rarity;
				public int Rarity { get { return rarity; } }

				[SerializeField]
				private string name;
				public string Name { get { return name; } }

				[SerializeField]
				private int category;
				public int Category { get { return category; } }

				[SerializeField]
				private int country_id;
				public int CountryId { get { return country_id; } }

				[SerializeField]
				private int image_id;
				public int ImageId { get { return image_id; } }

				/// <summary>
				/// The total_ prefixed stats are stored as received. No code here adds up parts,
				/// crews or levels to reach them.
				/// </summary>
				[SerializeField]
				private int total_hp;
				public int TotalHp { get { return total_hp; } }

				[SerializeField]
				private int total_firepower;
				public int TotalFirepower { get { return total_firepower; } }

				[SerializeField]
				private int total_defence;
				public int TotalDefence { get { return total_defence; } }

				[SerializeField]
				private int total_torpedo;
				public int TotalTorpedo { get { return total_torpedo; } }

				[SerializeField]
				private int total_anti_aircraft;
				public int TotalAntiAircraft { get { return total_anti_aircraft; } }

				[SerializeField]
				private int total_anti_submarine;
				public int TotalAntiSubmarine { get { return total_anti_submarine; } }

				[SerializeField]
				private int total_speed;
				public int TotalSpeed { get { return total_speed; } }

				[SerializeField]
				private int total_searching;
				public int TotalSearching { get { return total_searching; } }

				[SerializeField]
				private int total_hit;
				public int TotalHit { get { return total_hit; } }

				/// <summary>
				/// Unlike its neighbours, this field has no total_ prefix.
				/// </summary>
				[SerializeField]
				private int base_airplane_quantity;
				public int BaseAirplaneQuantity { get { return base_airplane_quantity; } }

				[SerializeField]
				private int total_hate;
				public int TotalHate { get { return total_hate; } }

				/// <summary>
				/// Each entry pairs a MasterId with a Level. MasterData's AttackSkillMasterData has
				/// a MaxLevel, but nothing here checks a Level against it.
				/// </summary>
				[SerializeField]
				private global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.AttackSkillData[] attack_skill_list;
				public global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.AttackSkillData[] AttackSkillList { get { return attack_skill_list; } }

				/// <summary>
				/// Unlike attack skills and crews, parts are plain int ids with no per-ship level
				/// or extra data.
				/// </summary>
				[SerializeField]
				private int[] parts_ids;
				public int[] PartsIds { get { return parts_ids; } }

				/// <summary>
				/// A crew entry nests one level deeper. A crew skill id is reached as
				/// ShipList[i].CrewList[j].CrewSkillList[k].MasterId, and any of those arrays can
				/// be empty.
				/// </summary>
				[SerializeField]
				private global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.CrewData[] crew_list;
				public global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.CrewData[] CrewList { get { return crew_list; } }


				/// <summary>
				/// Holds two ints and nothing else. The skill's name, timing and effects are in
				/// AttackSkillMasterData.
				/// </summary>
				[Serializable]
				public class AttackSkillData
				{
					[SerializeField]
					private int master_id;
					public int MasterId { get { return master_id; } }

					[SerializeField]
					private int level;
					public int Level { get { return level; } }
				}

				[Serializable]
				public class CrewData
				{
					[SerializeField]
					private int master_id;
					public int MasterId { get { return master_id; } }

					[SerializeField]
					private global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.CrewData.CrewSkillData[] crew_skill_list;
					public global::VELBEVEX.Network.CommonBattle.PlayerData.ShipData.CrewData.CrewSkillData[] CrewSkillList { get { return crew_skill_list; } }


					/// <summary>
					/// A TriggerRate lives on each crew's skill entry, and CrewSkillMasterData also
					/// has a TriggerRate. The two are separate stored values, and nothing here
					/// chooses between them.
					/// </summary>
					[Serializable]
					public class CrewSkillData
					{
						[SerializeField]
						private int master_id;
						public int MasterId { get { return master_id; } }

						[SerializeField]
						private int trigger_rate;
						public int TriggerRate { get { return trigger_rate; } }
					}

				}

			}

		}

		/// <summary>
		/// The opposing fleet. Compared with PlayerData it adds FleetName, Grade and Level, and it
		/// has no VoiceType, no friend skill fields and no IsSkip flag. Code shared between the two
		/// sides cannot read these members through one common type.
		/// </summary>
		[System.Serializable]
		public class EnemyData
		{
			[SerializeField]
			private string fleet_name;
			public string FleetName { get { return fleet_name; } }

			[SerializeField]
			private int icon_id;
			public int IconId { get { return icon_id; } }

			[SerializeField]
			private int grade;
			public int Grade { get { return grade; } }

			[SerializeField]
			private int level;
			public int Level { get { return level; } }

			[SerializeField]
			private int formation_id;
			public int FormationId { get { return formation_id; } }

			[SerializeField]
			private int flagship_skill_id;
			public int FlagshipSkillId { get { return flagship_skill_id; } }

			[SerializeField]
			private string flagship_skill_name;
			public string FlagshipSkillName { get { return flagship_skill_name; } }

			[SerializeField]
			private string flagship_skill_effect;
			public string FlagshipSkillEffect { get { return flagship_skill_effect; } }

			/// <summary>
			/// Like PlayerData.ShipList, this returns the stored array by reference, so changing
			/// elements changes what other readers see.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData[] ship_list;
			public global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData[] ShipList { get { return ship_list; } }


			/// <summary>
			/// This repeats PlayerData.ShipData field for field, but the two types are unrelated in
			/// C#. Turning one into the other means copying each value, and any change to one shape
			/// has to be made in both by hand.
			/// </summary>
			[System.Serializable]
			public class ShipData
			{
				/// <summary>
				/// Stored separately from the ship's position in ShipList, with no check that the
				/// two match.
				/// </summary>
				[SerializeField]
				private int index;
				public int Index { get { return index; } }

				[SerializeField]
				private int master_id;
				public int MasterId { get { return master_id; } }

				[SerializeField]
				private int level;
				public int Level { get { return level; } }

				[SerializeField]
				private int rarity;
				public int Rarity { get { return rarity; } }

				[SerializeField]
				private string name;
				public string Name { get { return name; } }

				[SerializeField]
				private int category;
				public int Category { get { return category; } }

				[SerializeField]
				private int country_id;
				public int CountryId { get { return country_id; } }

				[SerializeField]
				private int image_id;
				public int ImageId { get { return image_id; } }

				[SerializeField]
				private int total_hp;
				public int TotalHp { get { return total_hp; } }

				[SerializeField]
				private int total_firepower;
				public int TotalFirepower { get { return total_firepower; } }

				[SerializeField]
				private int total_defence;
				public int TotalDefence { get { return total_defence; } }

				[SerializeField]
				private int total_torpedo;
				public int TotalTorpedo { get { return total_torpedo; } }

				[SerializeField]
				private int total_anti_aircraft;
				public int TotalAntiAircraft { get { return total_anti_aircraft; } }

				[SerializeField]
				private int total_anti_submarine;
				public int TotalAntiSubmarine { get { return total_anti_submarine; } }

				[SerializeField]
				private int total_speed;
				public int TotalSpeed { get { return total_speed; } }

				[SerializeField]
				private int total_searching;
				public int TotalSearching { get { return total_searching; } }

				[SerializeField]
				private int total_hit;
				public int TotalHit { get { return total_hit; } }

				[SerializeField]
				private int base_airplane_quantity;
				public int BaseAirplaneQuantity { get { return base_airplane_quantity; } }

				[SerializeField]
				private int total_hate;
				public int TotalHate { get { return total_hate; } }

				/// <summary>
				/// Holds EnemyData's own AttackSkillData, which has the same two ints as the player
				/// version but is not the same type.
				/// </summary>
				[SerializeField]
				private global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.AttackSkillData[] attack_skill_list;
				public global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.AttackSkillData[] AttackSkillList { get { return attack_skill_list; } }

				[SerializeField]
				private int[] parts_ids;
				public int[] PartsIds { get { return parts_ids; } }

				[SerializeField]
				private global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.CrewData[] crew_list;
				public global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.CrewData[] CrewList { get { return crew_list; } }


				[Serializable]
				public class AttackSkillData
				{
					[SerializeField]
					private int master_id;
					public int MasterId { get { return master_id; } }

					[SerializeField]
					private int level;
					public int Level { get { return level; } }
				}

				[Serializable]
				public class CrewData
				{
					[SerializeField]
					private int master_id;
					public int MasterId { get { return master_id; } }

					/// <summary>
					/// The enemy crew nesting mirrors the player's: crew, then CrewSkillList, then
					/// MasterId and TriggerRate.
					/// </summary>
					[SerializeField]
					private global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.CrewData.CrewSkillData[] crew_skill_list;
					public global::VELBEVEX.Network.CommonBattle.EnemyData.ShipData.CrewData.CrewSkillData[] CrewSkillList { get { return crew_skill_list; } }


					[Serializable]
					public class CrewSkillData
					{
						[SerializeField]
						private int master_id;
						public int MasterId { get { return master_id; } }

						[SerializeField]
						private int trigger_rate;
						public int TriggerRate { get { return trigger_rate; } }
					}

				}

			}

		}

		/// <summary>
		/// Conditions for one stage. It holds scalar settings plus two nested records,
		/// EngageTypeData and AirSuperiorityTypeData, and each of those bundles an id with its own
		/// AttackRate.
		/// </summary>
		[System.Serializable]
		public class FieldData
		{
			[SerializeField]
			private int field_id;
			public int FieldId { get { return field_id; } }

			[SerializeField]
			private string stage_name;
			public string StageName { get { return stage_name; } }

			[SerializeField]
			private int difficulty_id;
			public int DifficultyId { get { return difficulty_id; } }

			[SerializeField]
			private bool is_boss;
			public bool IsBoss { get { return is_boss; } }

			[SerializeField]
			private int time_type;
			public int TimeType { get { return time_type; } }

			[SerializeField]
			private int weather_type;
			public int WeatherType { get { return weather_type; } }

			/// <summary>
			/// The two hit-rate values are plain ints. This type gives them no scale or range.
			/// </summary>
			[SerializeField]
			private int cannon_hitrate_down;
			public int CannonHitrateDown { get { return cannon_hitrate_down; } }

			[SerializeField]
			private int torpedo_hitrate_down;
			public int TorpedoHitrateDown { get { return torpedo_hitrate_down; } }

			/// <summary>
			/// A bool that stays false under C# defaults unless the data sets it.
			/// </summary>
			[SerializeField]
			private bool is_enable_airplane;
			public bool IsEnableAirplane { get { return is_enable_airplane; } }

			[SerializeField]
			private int entry_type;
			public int EntryType { get { return entry_type; } }

			/// <summary>
			/// Holds a nested object rather than a bare id, so the engage id and its AttackRate
			/// always travel together.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.FieldData.EngageTypeData engage_type;
			public global::VELBEVEX.Network.CommonBattle.FieldData.EngageTypeData EngageType { get { return engage_type; } }

			/// <summary>
			/// Like EngageType, this keeps the id and its rates in one object instead of making
			/// callers look them up.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.FieldData.AirSuperiorityTypeData air_superiority_type;
			public global::VELBEVEX.Network.CommonBattle.FieldData.AirSuperiorityTypeData AirSuperiorityType { get { return air_superiority_type; } }


			[System.Serializable]
			public class EngageTypeData
			{
				[SerializeField]
				private int engage_type_id;
				public int EngageTypeId { get { return engage_type_id; } }

				[SerializeField]
				private int attack_rate;
				public int AttackRate { get { return attack_rate; } }
			}

			/// <summary>
			/// Has its own AttackRate, which is separate from EngageTypeData.AttackRate. It also
			/// stores the crash judge value twice, once plain and once with an _enemy suffix, so a
			/// caller picks the field for the side it is handling.
			/// </summary>
			[System.Serializable]
			public class AirSuperiorityTypeData
			{
				[SerializeField]
				private int air_superiority_type_id;
				public int AirSuperiorityTypeId { get { return air_superiority_type_id; } }

				[SerializeField]
				private int attack_rate;
				public int AttackRate { get { return attack_rate; } }

				[SerializeField]
				private int crash_judge_value;
				public int CrashJudgeValue { get { return crash_judge_value; } }

				[SerializeField]
				private int crash_judge_value_enemy;
				public int CrashJudgeValueEnemy { get { return crash_judge_value_enemy; } }
			}

		}

		/// <summary>
		/// One attack skill definition. A main effect comes first: timing, target type, side,
		/// quantity, logic, a level cap, a trigger-rate range and a value. After it come two
		/// optional effect groups of seven fields each, suffixed _1 and _2. The groups are separate
		/// fields rather than an array, so a third group would need seven new fields and matching
		/// properties.
		/// </summary>
		[System.Serializable]
		public class AttackSkillMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private string name;
			public string Name { get { return name; } }

			[SerializeField]
			private int timing;
			public int Timing { get { return timing; } }

			[SerializeField]
			private int target_type;
			public int TargetType { get { return target_type; } }

			[SerializeField]
			private int effect_side;
			public int EffectSide { get { return effect_side; } }

			[SerializeField]
			private int effect_quantity;
			public int EffectQuantity { get { return effect_quantity; } }

			[SerializeField]
			private int effect_logic;
			public int EffectLogic { get { return effect_logic; } }

			/// <summary>
			/// An upper bound for skill levels. Nothing in these types compares the Level stored on
			/// a ship's AttackSkillData with it.
			/// </summary>
			[SerializeField]
			private int max_level;
			public int MaxLevel { get { return max_level; } }

			/// <summary>
			/// A min and max pair with no check that min does not exceed max. Any interpolation
			/// between them by level is done outside these classes.
			/// </summary>
			[SerializeField]
			private int min_trigger_rate;
			public int MinTriggerRate { get { return min_trigger_rate; } }

			[SerializeField]
			private int max_trigger_rate;
			public int MaxTriggerRate { get { return max_trigger_rate; } }

			[SerializeField]
			private int effect_value;
			public int EffectValue { get { return effect_value; } }

			/// <summary>
			/// The first optional group, with type, target type, side, logic, trigger rate, value
			/// and icon id. It has its own trigger rate apart from the main range.
			/// </summary>
			[SerializeField]
			private int optional_effect_type_1;
			public int OptionalEffectType1 { get { return optional_effect_type_1; } }

			[SerializeField]
			private int optional_target_type_1;
			public int OptionalTargetType1 { get { return optional_target_type_1; } }

			[SerializeField]
			private int optional_effect_side_1;
			public int OptionalEffectSide1 { get { return optional_effect_side_1; } }

			[SerializeField]
			private int optional_effect_logic_1;
			public int OptionalEffectLogic1 { get { return optional_effect_logic_1; } }

			[SerializeField]
			private int optional_trigger_rate_1;
			public int OptionalTriggerRate1 { get { return optional_trigger_rate_1; } }

			[SerializeField]
			private int optional_effect_value_1;
			public int OptionalEffectValue1 { get { return optional_effect_value_1; } }

			[SerializeField]
			private int optional_effect_icon_id_1;
			public int OptionalEffectIconId1 { get { return optional_effect_icon_id_1; } }

			/// <summary>
			/// The second optional group has the same seven fields as the first, in the same order,
			/// with the suffix _2.
			/// </summary>
			[SerializeField]
			private int optional_effect_type_2;
			public int OptionalEffectType2 { get { return optional_effect_type_2; } }

			[SerializeField]
			private int optional_target_type_2;
			public int OptionalTargetType2 { get { return optional_target_type_2; } }

			[SerializeField]
			private int optional_effect_side_2;
			public int OptionalEffectSide2 { get { return optional_effect_side_2; } }

			[SerializeField]
			private int optional_effect_logic_2;
			public int OptionalEffectLogic2 { get { return optional_effect_logic_2; } }

			[SerializeField]
			private int optional_trigger_rate_2;
			public int OptionalTriggerRate2 { get { return optional_trigger_rate_2; } }

			[SerializeField]
			private int optional_effect_value_2;
			public int OptionalEffectValue2 { get { return optional_effect_value_2; } }

			[SerializeField]
			private int optional_effect_icon_id_2;
			public int OptionalEffectIconId2 { get { return optional_effect_icon_id_2; } }

			/// <summary>
			/// Declared after the optional groups, but it belongs to the skill as a whole, not to
			/// either group.
			/// </summary>
			[SerializeField]
			private int attack_type;
			public int AttackType { get { return attack_type; } }

		}

		/// <summary>
		/// One crew skill definition with a single timing and TriggerRate, followed by three effect
		/// slots. Each slot has four fields: type, target, logic and value, suffixed _1 to _3. As
		/// with the attack skill groups, a fourth slot would mean four new fields.
		/// </summary>
		[System.Serializable]
		public class CrewSkillMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private string name;
			public string Name { get { return name; } }

			[SerializeField]
			private int timing;
			public int Timing { get { return timing; } }

			/// <summary>
			/// This master TriggerRate is separate from the TriggerRate stored on each crew's
			/// CrewSkillData.
			/// </summary>
			[SerializeField]
			private int trigger_rate;
			public int TriggerRate { get { return trigger_rate; } }

			[SerializeField]
			private int effect_type_1;
			public int EffectType1 { get { return effect_type_1; } }

			[SerializeField]
			private int effect_target_1;
			public int EffectTarget1 { get { return effect_target_1; } }

			[SerializeField]
			private int effect_logic_1;
			public int EffectLogic1 { get { return effect_logic_1; } }

			[SerializeField]
			private int effect_value_1;
			public int EffectValue1 { get { return effect_value_1; } }

			[SerializeField]
			private int effect_type_2;
			public int EffectType2 { get { return effect_type_2; } }

			[SerializeField]
			private int effect_target_2;
			public int EffectTarget2 { get { return effect_target_2; } }

			[SerializeField]
			private int effect_logic_2;
			public int EffectLogic2 { get { return effect_logic_2; } }

			[SerializeField]
			private int effect_value_2;
			public int EffectValue2 { get { return effect_value_2; } }

			[SerializeField]
			private int effect_type_3;
			public int EffectType3 { get { return effect_type_3; } }

			[SerializeField]
			private int effect_target_3;
			public int EffectTarget3 { get { return effect_target_3; } }

			[SerializeField]
			private int effect_logic_3;
			public int EffectLogic3 { get { return effect_logic_3; } }

			[SerializeField]
			private int effect_value_3;
			public int EffectValue3 { get { return effect_value_3; } }

		}

		/// <summary>
		/// One part definition, with category, type, country, airplane type and four skill id
		/// slots. The slots are bare ints and are not checked against PartsSkillMasterList.
		/// </summary>
		[System.Serializable]
		public class PartsMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private int category_id;
			public int CategoryId { get { return category_id; } }

			[SerializeField]
			private int type_id;
			public int TypeId { get { return type_id; } }

			[SerializeField]
			private int country_id;
			public int CountryId { get { return country_id; } }

			[SerializeField]
			private int airplane_type;
			public int AirplaneType { get { return airplane_type; } }

			/// <summary>
			/// Four fixed slots, SkillId1 through SkillId4. A part with fewer skills still has all
			/// four fields.
			/// </summary>
			[SerializeField]
			private int skill_id_1;
			public int SkillId1 { get { return skill_id_1; } }

			[SerializeField]
			private int skill_id_2;
			public int SkillId2 { get { return skill_id_2; } }

			[SerializeField]
			private int skill_id_3;
			public int SkillId3 { get { return skill_id_3; } }

			[SerializeField]
			private int skill_id_4;
			public int SkillId4 { get { return skill_id_4; } }

		}

		/// <summary>
		/// Has the same fields as PartsMasterData but is a separate type, kept in its own array in
		/// MasterData. A lookup written for one list does not work on the other without duplicating
		/// it.
		/// </summary>
		[System.Serializable]
		public class NpcPartsMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private int category_id;
			public int CategoryId { get { return category_id; } }

			[SerializeField]
			private int type_id;
			public int TypeId { get { return type_id; } }

			[SerializeField]
			private int country_id;
			public int CountryId { get { return country_id; } }

			[SerializeField]
			private int airplane_type;
			public int AirplaneType { get { return airplane_type; } }

			[SerializeField]
			private int skill_id_1;
			public int SkillId1 { get { return skill_id_1; } }

			[SerializeField]
			private int skill_id_2;
			public int SkillId2 { get { return skill_id_2; } }

			[SerializeField]
			private int skill_id_3;
			public int SkillId3 { get { return skill_id_3; } }

			[SerializeField]
			private int skill_id_4;
			public int SkillId4 { get { return skill_id_4; } }

		}

		/// <summary>
		/// Three effect slots, each a value and a type. Fields are matched by name, not by where
		/// they are declared.
		/// </summary>
		[System.Serializable]
		public class PartsSkillMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private int effect_value_1;
			public int EffectValue1 { get { return effect_value_1; } }

			[SerializeField]
			private int effect_type_1;
			public int EffectType1 { get { return effect_type_1; } }

			[SerializeField]
			private int effect_value_2;
			public int EffectValue2 { get { return effect_value_2; } }

			[SerializeField]
			private int effect_type_2;
			public int EffectType2 { get { return effect_type_2; } }

			[SerializeField]
			private int effect_value_3;
			public int EffectValue3 { get { return effect_value_3; } }

			[SerializeField]
			private int effect_type_3;
			public int EffectType3 { get { return effect_type_3; } }

		}

		/// <summary>
		/// One crew definition with name, image, country and voice type. Its MasterId sits beside
		/// the MasterId on each ship's CrewData.
		/// </summary>
		[System.Serializable]
		public class CrewMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private string name;
			public string Name { get { return name; } }

			[SerializeField]
			private int image_id;
			public int ImageId { get { return image_id; } }

			[SerializeField]
			private int country_id;
			public int CountryId { get { return country_id; } }

			[SerializeField]
			private int voice_type;
			public int VoiceType { get { return voice_type; } }

		}

		/// <summary>
		/// Has the same shape as CrewMasterData but is a distinct type, stored in the separate
		/// NpcCrewMasterList.
		/// </summary>
		[System.Serializable]
		public class NpcCrewMasterData
		{
			[SerializeField]
			private int master_id;
			public int MasterId { get { return master_id; } }

			[SerializeField]
			private string name;
			public string Name { get { return name; } }

			[SerializeField]
			private int image_id;
			public int ImageId { get { return image_id; } }

			[SerializeField]
			private int country_id;
			public int CountryId { get { return country_id; } }

			[SerializeField]
			private int voice_type;
			public int VoiceType { get { return voice_type; } }

		}

		/// <summary>
		/// A table with one row per source ship category. Each row has six int columns, one
		/// property per category suffix, rather than an array.
		/// </summary>
		[System.Serializable]
		public class HateCorrectionData
		{
			/// <summary>
			/// To read a value, a caller finds the row whose FromShipCategory matches and then
			/// reads one of the six Hate properties. Nothing here indexes rows or rejects
			/// duplicates, so two rows with the same FromShipCategory would leave the choice to
			/// whatever search the reader uses.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.HateCorrectionData.ShipRelativeHateData[] ship_relative_hate_list;
			public global::VELBEVEX.Network.CommonBattle.HateCorrectionData.ShipRelativeHateData[] ShipRelativeHateList { get { return ship_relative_hate_list; } }


			[System.Serializable]
			public class ShipRelativeHateData
			{
				[SerializeField]
				private int from_ship_category;
				public int FromShipCategory { get { return from_ship_category; } }

				[SerializeField]
				private int hate_bb;
				public int HateBb { get { return hate_bb; } }

				[SerializeField]
				private int hate_cv;
				public int HateCv { get { return hate_cv; } }

				[SerializeField]
				private int hate_ca;
				public int HateCa { get { return hate_ca; } }

				[SerializeField]
				private int hate_cl;
				public int HateCl { get { return hate_cl; } }

				[SerializeField]
				private int hate_dd;
				public int HateDd { get { return hate_dd; } }

				[SerializeField]
				private int hate_ss;
				public int HateSs { get { return hate_ss; } }

			}

		}

		/// <summary>
		/// Groups three things: a per-category attack rate table shaped like HateCorrectionData,
		/// one CriticalDamageRate int, and a table keyed by DamagedType.
		/// </summary>
		[System.Serializable]
		public class AttackCorrectionData
		{
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.AttackCorrectionData.ShipCategoryCorrectionData[] ship_category_correction_list;
			public global::VELBEVEX.Network.CommonBattle.AttackCorrectionData.ShipCategoryCorrectionData[] ShipCategoryCorrectionList { get { return ship_category_correction_list; } }

			[SerializeField]
			private int critical_damage_rate;
			public int CriticalDamageRate { get { return critical_damage_rate; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.AttackCorrectionData.DamagedCorrectionData[] damaged_correction_list;
			public global::VELBEVEX.Network.CommonBattle.AttackCorrectionData.DamagedCorrectionData[] DamagedCorrectionList { get { return damaged_correction_list; } }


			/// <summary>
			/// Each row is keyed by FromShipCategory and has six AttackRate columns with the same
			/// suffixes as the hate table. The two tables are separate types and arrays, so nothing
			/// keeps their row sets in step.
			/// </summary>
			[System.Serializable]
			public class ShipCategoryCorrectionData
			{
				[SerializeField]
				private int from_ship_category;
				public int FromShipCategory { get { return from_ship_category; } }

				[SerializeField]
				private int attack_rate_bb;
				public int AttackRateBb { get { return attack_rate_bb; } }

				[SerializeField]
				private int attack_rate_cv;
				public int AttackRateCv { get { return attack_rate_cv; } }

				[SerializeField]
				private int attack_rate_ca;
				public int AttackRateCa { get { return attack_rate_ca; } }

				[SerializeField]
				private int attack_rate_cl;
				public int AttackRateCl { get { return attack_rate_cl; } }

				[SerializeField]
				private int attack_rate_dd;
				public int AttackRateDd { get { return attack_rate_dd; } }

				[SerializeField]
				private int attack_rate_ss;
				public int AttackRateSs { get { return attack_rate_ss; } }

			}

			/// <summary>
			/// A row keyed by DamagedType. It holds separate cannon and torpedo attack rates and a
			/// rate for criticals received. The list is not sorted or indexed here.
			/// </summary>
			[System.Serializable]
			public class DamagedCorrectionData
			{
				[SerializeField]
				private int damaged_type;
				public int DamagedType { get { return damaged_type; } }

				[SerializeField]
				private int cannon_attack_rate;
				public int CannonAttackRate { get { return cannon_attack_rate; } }

				[SerializeField]
				private int torpedo_attack_rate;
				public int TorpedoAttackRate { get { return torpedo_attack_rate; } }

				[SerializeField]
				private int receive_critical_rate;
				public int ReceiveCriticalRate { get { return receive_critical_rate; } }

			}

		}

		/// <summary>
		/// Wraps one list of HitRateJudgeData rows. Its only member is the array, and it adds no
		/// lookup logic.
		/// </summary>
		[System.Serializable]
		public class HitRateData
		{
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.HitRateData.HitRateJudgeData[] hit_rate_judge_list;
			public global::VELBEVEX.Network.CommonBattle.HitRateData.HitRateJudgeData[] HitRateJudgeList { get { return hit_rate_judge_list; } }


			/// <summary>
			/// A pair made of HitValueMax and HitRate. The rows keep the order they were serialized
			/// in, and nothing here sorts them or checks that HitValueMax rises from row to row.
			/// </summary>
			[System.Serializable]
			public class HitRateJudgeData
			{
				[SerializeField]
				private int hit_value_max;
				public int HitValueMax { get { return hit_value_max; } }

				[SerializeField]
				private int hit_rate;
				public int HitRate { get { return hit_rate; } }

			}

		}

		/// <summary>
		/// Two keyed tables: resist values by ship category, and per-country rates and survive
		/// values.
		/// </summary>
		[System.Serializable]
		public class SickData
		{
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.SickData.ShipCategoryResistData[] ship_category_resist_list;
			public global::VELBEVEX.Network.CommonBattle.SickData.ShipCategoryResistData[] ShipCategoryResistList { get { return ship_category_resist_list; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.SickData.CountrySickRateData[] country_sick_rate_list;
			public global::VELBEVEX.Network.CommonBattle.SickData.CountrySickRateData[] CountrySickRateList { get { return country_sick_rate_list; } }


			[System.Serializable]
			public class ShipCategoryResistData
			{
				[SerializeField]
				private int ship_category;
				public int ShipCategory { get { return ship_category; } }

				[SerializeField]
				private int resist_value;
				public int ResistValue { get { return resist_value; } }

			}

			/// <summary>
			/// One row per country_id, with two rates and two survive values. Nothing here checks
			/// that country ids are unique.
			/// </summary>
			[System.Serializable]
			public class CountrySickRateData
			{
				[SerializeField]
				private int country_id;
				public int CountryId { get { return country_id; } }

				[SerializeField]
				private int fire_rate;
				public int FireRate { get { return fire_rate; } }

				[SerializeField]
				private int break_rate;
				public int BreakRate { get { return break_rate; } }

				[SerializeField]
				private int bomber_survive_value;
				public int BomberSurviveValue { get { return bomber_survive_value; } }

				[SerializeField]
				private int torpedo_survive_value;
				public int TorpedoSurviveValue { get { return torpedo_survive_value; } }

			}

		}

		/// <summary>
		/// The bundle of reference data: seven arrays of master entries and four single correction
		/// objects. All lists are plain arrays, not dictionaries, so finding an entry by MasterId
		/// means scanning or building an index. Duplicate ids are not rejected.
		/// </summary>
		[System.Serializable]
		public class MasterData
		{
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.AttackSkillMasterData[] attack_skill_master_list;
			public global::VELBEVEX.Network.CommonBattle.AttackSkillMasterData[] AttackSkillMasterList { get { return attack_skill_master_list; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.CrewSkillMasterData[] crew_skill_master_list;
			public global::VELBEVEX.Network.CommonBattle.CrewSkillMasterData[] CrewSkillMasterList { get { return crew_skill_master_list; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.PartsMasterData[] parts_master_list;
			public global::VELBEVEX.Network.CommonBattle.PartsMasterData[] PartsMasterList { get { return parts_master_list; } }

			/// <summary>
			/// Player and NPC parts come in separate arrays of separate types, so code that
			/// resolves a part id must know which list to search.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.NpcPartsMasterData[] npc_parts_master_list;
			public global::VELBEVEX.Network.CommonBattle.NpcPartsMasterData[] NpcPartsMasterList { get { return npc_parts_master_list; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.PartsSkillMasterData[] parts_skill_master_list;
			public global::VELBEVEX.Network.CommonBattle.PartsSkillMasterData[] PartsSkillMasterList { get { return parts_skill_master_list; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.CrewMasterData[] crew_master_list;
			public global::VELBEVEX.Network.CommonBattle.CrewMasterData[] CrewMasterList { get { return crew_master_list; } }

			/// <summary>
			/// NPC crews are kept apart from CrewMasterList in the same way that NPC parts are kept
			/// apart from player parts.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.NpcCrewMasterData[] npc_crew_master_list;
			public global::VELBEVEX.Network.CommonBattle.NpcCrewMasterData[] NpcCrewMasterList { get { return npc_crew_master_list; } }

			/// <summary>
			/// The four fields from here down hold single objects rather than arrays. Each one
			/// wraps its own row lists.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.HateCorrectionData hate_correction;
			public global::VELBEVEX.Network.CommonBattle.HateCorrectionData HateCorrection { get { return hate_correction; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.AttackCorrectionData attack_correction;
			public global::VELBEVEX.Network.CommonBattle.AttackCorrectionData AttackCorrection { get { return attack_correction; } }

			/// <summary>
			/// MasterData.HitRate returns the HitRateData wrapper, while HitRateJudgeData.HitRate
			/// is an int on each row. They share a name but not a type.
			/// </summary>
			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.HitRateData hit_rate;
			public global::VELBEVEX.Network.CommonBattle.HitRateData HitRate { get { return hit_rate; } }

			[SerializeField]
			private global::VELBEVEX.Network.CommonBattle.SickData sick;
			public global::VELBEVEX.Network.CommonBattle.SickData Sick { get { return sick; } }

		}

	} // end of public class CommonBattle
	
} // end of namespace VELBEVEX.Network
