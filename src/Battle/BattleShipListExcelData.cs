/*
 * Stores the ships taking part in a battle as a Unity asset. Each Param row holds a side flag, an
 * index, a name, category, country, model and attack type, a set of total stat values, and eight
 * int arrays of skill, parts and crew data. Unity serializes the private fields, the properties
 * expose them, and SetData copies a row and duplicates each array so the copy owns its own
 * storage. No code here checks that the arrays' lengths agree.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleShipListExcelData : ScriptableObject
	{
		/// <summary>
		/// One element per ship row; nothing here enforces unique Index values per side.
		/// </summary>
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private bool isPlayer = false;
			[SerializeField]
			private int index = 0;
			[SerializeField]
			private string name;
			[SerializeField]
			private int category = 0;
			[SerializeField]
			private int countryId = 0;
			[SerializeField]
			private int modelId = 0;
			[SerializeField]
			private int attackType = 0;
			/// <summary>
			/// The total stats are independent ints that default to zero. They are stored as read,
			/// with no clamping and no derivation from other fields.
			/// </summary>
			[SerializeField]
			private int totalHp = 0;
			[SerializeField]
			private int totalFirepower = 0;
			[SerializeField]
			private int totalDefence = 0;
			[SerializeField]
			private int totalTorpedo = 0;
			[SerializeField]
			private int totalAntiAircraft = 0;
			[SerializeField]
			private int totalAntiSubmarine = 0;
			[SerializeField]
			private int totalSpeed = 0;
			[SerializeField]
			private int totalSearching = 0;
			[SerializeField]
			private int totalHit = 0;
			[SerializeField]
			private int totalAirplaneQuantity = 0;
			[SerializeField]
			private int totalCapability = 0;
			[SerializeField]
			private int totalHate = 0;
			/// <summary>
			/// All eight arrays start null. A row must have every array assigned, even an empty
			/// one, before it can be the source of SetData, which reads each Length.
			/// </summary>
			[SerializeField]
			private int[] shipSkillIdArray = null;
			/// <summary>
			/// The four ship skill arrays are separate, so a reader that pairs them by position
			/// must check each length, since none is tied to another here.
			/// </summary>
			[SerializeField]
			private int[] shipSkillLevelArray = null;
			[SerializeField]
			private int[] shipSkillCrewIdArray = null;
			[SerializeField]
			private int[] shipSkillVoiceIdArray = null;
			[SerializeField]
			private int[] partsIdArray = null;
			/// <summary>
			/// crewIdArray and the two crew skill arrays are likewise separate, with no length
			/// relation enforced.
			/// </summary>
			[SerializeField]
			private int[] crewIdArray = null;
			[SerializeField]
			private int[] crewSkillIdArray = null;
			[SerializeField]
			private int[] crewSkillFiringRateArray = null;

			public bool IsPlayer
			{
				set
				{
					this.isPlayer = value;
				}
				get
				{
					return this.isPlayer;
				}
			}
			public int Index
			{
				set
				{
					this.index = value;
				}
				get
				{
					return this.index;
				}
			}
			public string Name
			{
				set
				{
					this.name = value;
				}
				get
				{
					return this.name;
				}
			}
			public int Category
			{
				set
				{
					this.category = value;
				}
				get
				{
					return this.category;
				}
			}
			public int CountryId
			{
				set
				{
					this.countryId = value;
				}
				get
				{
					return this.countryId;
				}
			}
			public int ModelId
			{
				set
				{
					this.modelId = value;
				}
				get
				{
					return this.modelId;
				}
			}
			public int AttackType
			{
				set
				{
					this.attackType = value;
				}
				get
				{
					return this.attackType;
				}
			}
			public int TotalHp
			{
				set
				{
					this.totalHp = value;
				}
				get
				{
					return this.totalHp;
				}
			}
			public int TotalFirepower
			{
				set
				{
					this.totalFirepower = value;
				}
				get
				{
					return this.totalFirepower;
				}
			}
			public int TotalDefence
			{
				set
				{
					this.totalDefence = value;
				}
				get
				{
					return this.totalDefence;
				}
			}
			public int TotalTorpedo
			{
				set
				{
					this.totalTorpedo = value;
				}
				get
				{
					return this.totalTorpedo;
				}
			}
			public int TotalAntiAircraft
			{
				set
				{
					this.totalAntiAircraft = value;
				}
				get
				{
					return this.totalAntiAircraft;
				}
			}
			public int TotalAntiSubmarine
			{
				set
				{
					this.totalAntiSubmarine = value;
				}
				get
				{
					return this.totalAntiSubmarine;
				}
			}
			public int TotalSpeed
			{
				set
				{
					this.totalSpeed = value;
				}
				get
				{
					return this.totalSpeed;
				}
			}
			public int TotalSearching
			{
				set
				{
					this.totalSearching = value;
				}
				get
				{
					return this.totalSearching;
				}
			}
			public int TotalHit
			{
				set
				{
					this.totalHit = value;
				}
				get
				{
					return this.totalHit;
				}
			}
			public int TotalAirplaneQuantity
			{
				set
				{
					this.totalAirplaneQuantity = value;
				}
				get
				{
					return this.totalAirplaneQuantity;
				}
			}
			public int TotalCapability
			{
				set
				{
					this.totalCapability = value;
				}
				get
				{
					return this.totalCapability;
				}
			}
			public int TotalHate
			{
				set
				{
					this.totalHate = value;
				}
				get
				{
					return this.totalHate;
				}
			}
			/// <summary>
			/// The array properties hand out and accept the array reference itself, so a caller who
			/// edits the returned array edits this row; only SetData makes copies.
			/// </summary>
			public int[] ShipSkillIdArray
			{
				set
				{
					this.shipSkillIdArray = value;
				}
				get
				{
					return this.shipSkillIdArray;
				}
			}
			public int[] ShipSkillLevelArray
			{
				set
				{
					this.shipSkillLevelArray = value;
				}
				get
				{
					return this.shipSkillLevelArray;
				}
			}
			public int[] ShipSkillCrewIdArray
			{
				set
				{
					this.shipSkillCrewIdArray = value;
				}
				get
				{
					return this.shipSkillCrewIdArray;
				}
			}
			public int[] ShipSkillVoiceIdArray
			{
				set
				{
					this.shipSkillVoiceIdArray = value;
				}
				get
				{
					return this.shipSkillVoiceIdArray;
				}
			}
			public int[] PartsIdArray
			{
				set
				{
					this.partsIdArray = value;
				}
				get
				{
					return this.partsIdArray;
				}
			}
			public int[] CrewIdArray
			{
				set
				{
					this.crewIdArray = value;
				}
				get
				{
					return this.crewIdArray;
				}
			}
			public int[] CrewSkillIdArray
			{
				set
				{
					this.crewSkillIdArray = value;
				}
				get
				{
					return this.crewSkillIdArray;
				}
			}
			public int[] CrewSkillFiringRateArray
			{
				set
				{
					this.crewSkillFiringRateArray = value;
				}
				get
				{
					return this.crewSkillFiringRateArray;
				}
			}

			/// <summary>
			/// Copies the scalar fields directly, then rebuilds each array: it allocates an array
			/// of the source's length and copies into it from index 0. For example, a source
			/// shipSkillIdArray of {3, 5} yields a new two-element array {3, 5}, and later edits to
			/// one side do not reach the other. If param or any source array is null, the call
			/// throws, and the fields already copied stay overwritten.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.isPlayer = param.isPlayer;
				this.index = param.index;
				this.name = param.name;
				this.category = param.category;
				this.countryId = param.countryId;
				this.modelId = param.modelId;
				this.attackType = param.attackType;
				// The twelve total stats are copied one by one; each assignment is independent, so
				// their order does not matter.
				this.totalHp = param.totalHp;
				this.totalFirepower = param.totalFirepower;
				this.totalDefence = param.totalDefence;
				this.totalTorpedo = param.totalTorpedo;
				this.totalAntiAircraft = param.totalAntiAircraft;
				this.totalAntiSubmarine = param.totalAntiSubmarine;
				this.totalSpeed = param.totalSpeed;
				this.totalSearching = param.totalSearching;
				this.totalHit = param.totalHit;
				this.totalAirplaneQuantity = param.totalAirplaneQuantity;
				this.totalCapability = param.totalCapability;
				this.totalHate = param.totalHate;
				
				// A zero-length source gives a zero-length copy, and CopyTo then copies nothing.
				this.shipSkillIdArray = new int[param.shipSkillIdArray.Length];
				param.shipSkillIdArray.CopyTo( this.shipSkillIdArray, 0);
				
				this.shipSkillLevelArray = new int[param.shipSkillLevelArray.Length];
				param.shipSkillLevelArray.CopyTo( this.shipSkillLevelArray, 0);
				
				this.shipSkillCrewIdArray = new int[param.shipSkillCrewIdArray.Length];
				param.shipSkillCrewIdArray.CopyTo( this.shipSkillCrewIdArray, 0);
				
				this.shipSkillVoiceIdArray = new int[param.shipSkillVoiceIdArray.Length];
				param.shipSkillVoiceIdArray.CopyTo( this.shipSkillVoiceIdArray, 0);
				
				this.partsIdArray = new int[param.partsIdArray.Length];
				param.partsIdArray.CopyTo( this.partsIdArray, 0);
				
				this.crewIdArray = new int[param.crewIdArray.Length];
				param.crewIdArray.CopyTo( this.crewIdArray, 0);
				
				this.crewSkillIdArray = new int[param.crewSkillIdArray.Length];
				param.crewSkillIdArray.CopyTo( this.crewSkillIdArray, 0);
				
				// This is the last array copy; after it, this row shares no array with param.
				this.crewSkillFiringRateArray = new int[param.crewSkillFiringRateArray.Length];
				param.crewSkillFiringRateArray.CopyTo( this.crewSkillFiringRateArray, 0);
			}
		}
	}
}
