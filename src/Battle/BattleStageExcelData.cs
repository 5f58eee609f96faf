/*
 * Stores battle stage settings as a Unity asset. Each Param row describes the player and enemy
 * fleets by name, total capability and formation id. It also holds integer time, weather, skill,
 * entry, engage, air superiority and speed settings and a skip flag. Unity serializes the private
 * fields, the properties read and write them without checks, and SetData copies one row into
 * another field by field.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleStageExcelData : ScriptableObject
	{
		/// <summary>
		/// A list, so one asset can carry several stage rows; nothing here selects which one is
		/// used.
		/// </summary>
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			/// <summary>
			/// The player and enemy fields mirror each other in name, capability and formation, so
			/// both sides can be read the same way.
			/// </summary>
			[SerializeField]
			private string playerFleetName;
			[SerializeField]
			private int playerTotalCapability = 0;
			[SerializeField]
			private int playerFormationId = 0;
			[SerializeField]
			private string enemyFleetName;
			[SerializeField]
			private int enemyTotalCapability = 0;
			[SerializeField]
			private int enemyFormationId = 0;
			/// <summary>
			/// The type fields are plain ints whose meaning comes from the data; no range is
			/// checked here, and zero is the default.
			/// </summary>
			[SerializeField]
			private int timeType = 0;
			[SerializeField]
			private int weatherType = 0;
			[SerializeField]
			private int flagshipSkillId = 0;
			[SerializeField]
			private int friendSkillId = 0;
			/// <summary>
			/// entryType and entryId are two independent ints, and nothing here checks that the id
			/// suits the type.
			/// </summary>
			[SerializeField]
			private int entryType = 0;
			[SerializeField]
			private int entryId = 0;
			[SerializeField]
			private int engageType = 0;
			[SerializeField]
			private int airSuperiorityType = 0;
			/// <summary>
			/// The only bool in the row; it is false by default.
			/// </summary>
			[SerializeField]
			private bool isSkip = false;
			[SerializeField]
			private int speedType = 0;

			public string PlayerFleetName
			{
				set
				{
					this.playerFleetName = value;
				}
				get
				{
					return this.playerFleetName;
				}
			}
			public int PlayerTotalCapability
			{
				set
				{
					this.playerTotalCapability = value;
				}
				get
				{
					return this.playerTotalCapability;
				}
			}
			public int PlayerFormationId
			{
				set
				{
					this.playerFormationId = value;
				}
				get
				{
					return this.playerFormationId;
				}
			}
			public string EnemyFleetName
			{
				set
				{
					this.enemyFleetName = value;
				}
				get
				{
					return this.enemyFleetName;
				}
			}
			public int EnemyTotalCapability
			{
				set
				{
					this.enemyTotalCapability = value;
				}
				get
				{
					return this.enemyTotalCapability;
				}
			}
			public int EnemyFormationId
			{
				set
				{
					this.enemyFormationId = value;
				}
				get
				{
					return this.enemyFormationId;
				}
			}
			public int TimeType
			{
				set
				{
					this.timeType = value;
				}
				get
				{
					return this.timeType;
				}
			}
			public int WeatherType
			{
				set
				{
					this.weatherType = value;
				}
				get
				{
					return this.weatherType;
				}
			}
			public int FlagshipSkillId
			{
				set
				{
					this.flagshipSkillId = value;
				}
				get
				{
					return this.flagshipSkillId;
				}
			}
			public int FriendSkillId
			{
				set
				{
					this.friendSkillId = value;
				}
				get
				{
					return this.friendSkillId;
				}
			}
			public int EntryType
			{
				set
				{
					this.entryType = value;
				}
				get
				{
					return this.entryType;
				}
			}
			public int EntryId
			{
				set
				{
					this.entryId = value;
				}
				get
				{
					return this.entryId;
				}
			}
			public int EngageType
			{
				set
				{
					this.engageType = value;
				}
				get
				{
					return this.engageType;
				}
			}
			public int AirSuperiorityType
			{
				set
				{
					this.airSuperiorityType = value;
				}
				get
				{
					return this.airSuperiorityType;
				}
			}
			public bool IsSkip
			{
				set
				{
					this.isSkip = value;
				}
				get
				{
					return this.isSkip;
				}
			}
			public int SpeedType
			{
				set
				{
					this.speedType = value;
				}
				get
				{
					return this.speedType;
				}
			}

			/// <summary>
			/// Copies all sixteen fields. The two fleet name strings are shared as references, and
			/// every other field is copied by value.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.playerFleetName = param.playerFleetName;
				this.playerTotalCapability = param.playerTotalCapability;
				this.playerFormationId = param.playerFormationId;
				this.enemyFleetName = param.enemyFleetName;
				this.enemyTotalCapability = param.enemyTotalCapability;
				this.enemyFormationId = param.enemyFormationId;
				this.timeType = param.timeType;
				this.weatherType = param.weatherType;
				this.flagshipSkillId = param.flagshipSkillId;
				this.friendSkillId = param.friendSkillId;
				this.entryType = param.entryType;
				this.entryId = param.entryId;
				this.engageType = param.engageType;
				this.airSuperiorityType = param.airSuperiorityType;
				this.isSkip = param.isSkip;
				this.speedType = param.speedType;
			}
		}
	}
}
