/*
 * Stores a scripted list of battle actions as a Unity asset. Each Param row names a side, a turn
 * number, an actor and a target, action, attack and cut scene types, outcome flags, skill ids,
 * damage, heal and effect values, and a float delay adjustment. Unity serializes the private
 * fields, the properties give read-write access, and SetData copies one row into another. Rows
 * keep their list order, and nothing here sorts them by turn.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleScriptTurnListExcelData : ScriptableObject
	{
		/// <summary>
		/// Each element is one action row, and several rows may share a turn number because nothing
		/// here enforces uniqueness.
		/// </summary>
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private bool isPlayer = false;
			[SerializeField]
			private int turn = 0;
			[SerializeField]
			private int actorId = 0;
			[SerializeField]
			private int actionType = 0;
			[SerializeField]
			private int attackType = 0;
			[SerializeField]
			private int cutSceneType = 0;
			[SerializeField]
			private int targetId = 0;
			/// <summary>
			/// The three outcome flags are independent bools, so any combination can be stored.
			/// </summary>
			[SerializeField]
			private bool isMiss = false;
			[SerializeField]
			private bool isCritical = false;
			[SerializeField]
			private bool isKiller = false;
			[SerializeField]
			private int crewSkillId = 0;
			/// <summary>
			/// Stored beside crewSkillId, with no link checked between the two.
			/// </summary>
			[SerializeField]
			private int crewSkillUseCrewId = 0;
			[SerializeField]
			private int shipSkillId = 0;
			/// <summary>
			/// Damage and heal are separate ints that both default to zero, so one row may set
			/// both.
			/// </summary>
			[SerializeField]
			private int damage = 0;
			[SerializeField]
			private int heal = 0;
			[SerializeField]
			private int airplaneCrashCount = 0;
			[SerializeField]
			private int otherTargetEffectValue = 0;
			[SerializeField]
			private int actorUIEffectId = 0;
			[SerializeField]
			private int targetUIEffectId = 0;
			/// <summary>
			/// The only float field in the row; it defaults to 0.0.
			/// </summary>
			[SerializeField]
			private float delayAdjustment = 0.0f;

			/// <summary>
			/// Properties below pass values straight through, so negative turns or damage are
			/// stored as given.
			/// </summary>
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
			public int Turn
			{
				set
				{
					this.turn = value;
				}
				get
				{
					return this.turn;
				}
			}
			public int ActorId
			{
				set
				{
					this.actorId = value;
				}
				get
				{
					return this.actorId;
				}
			}
			public int ActionType
			{
				set
				{
					this.actionType = value;
				}
				get
				{
					return this.actionType;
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
			public int CutSceneType
			{
				set
				{
					this.cutSceneType = value;
				}
				get
				{
					return this.cutSceneType;
				}
			}
			public int TargetId
			{
				set
				{
					this.targetId = value;
				}
				get
				{
					return this.targetId;
				}
			}
			public bool IsMiss
			{
				set
				{
					this.isMiss = value;
				}
				get
				{
					return this.isMiss;
				}
			}
			public bool IsCritical
			{
				set
				{
					this.isCritical = value;
				}
				get
				{
					return this.isCritical;
				}
			}
			public bool IsKiller
			{
				set
				{
					this.isKiller = value;
				}
				get
				{
					return this.isKiller;
				}
			}
			public int CrewSkillId
			{
				set
				{
					this.crewSkillId = value;
				}
				get
				{
					return this.crewSkillId;
				}
			}
			public int CrewSkillUseCrewId
			{
				set
				{
					this.crewSkillUseCrewId = value;
				}
				get
				{
					return this.crewSkillUseCrewId;
				}
			}
			public int ShipSkillId
			{
				set
				{
					this.shipSkillId = value;
				}
				get
				{
					return this.shipSkillId;
				}
			}
			public int Damage
			{
				set
				{
					this.damage = value;
				}
				get
				{
					return this.damage;
				}
			}
			public int Heal
			{
				set
				{
					this.heal = value;
				}
				get
				{
					return this.heal;
				}
			}
			public int AirplaneCrashCount
			{
				set
				{
					this.airplaneCrashCount = value;
				}
				get
				{
					return this.airplaneCrashCount;
				}
			}
			public int OtherTargetEffectValue
			{
				set
				{
					this.otherTargetEffectValue = value;
				}
				get
				{
					return this.otherTargetEffectValue;
				}
			}
			public int ActorUIEffectId
			{
				set
				{
					this.actorUIEffectId = value;
				}
				get
				{
					return this.actorUIEffectId;
				}
			}
			public int TargetUIEffectId
			{
				set
				{
					this.targetUIEffectId = value;
				}
				get
				{
					return this.targetUIEffectId;
				}
			}
			public float DelayAdjustment
			{
				set
				{
					this.delayAdjustment = value;
				}
				get
				{
					return this.delayAdjustment;
				}
			}

			/// <summary>
			/// Copies all twenty fields by value. Every field is a bool, int or float, so the copy
			/// shares nothing with param afterwards. A null param throws on the first read.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.isPlayer = param.isPlayer;
				this.turn = param.turn;
				this.actorId = param.actorId;
				this.actionType = param.actionType;
				this.attackType = param.attackType;
				this.cutSceneType = param.cutSceneType;
				this.targetId = param.targetId;
				this.isMiss = param.isMiss;
				this.isCritical = param.isCritical;
				this.isKiller = param.isKiller;
				this.crewSkillId = param.crewSkillId;
				this.crewSkillUseCrewId = param.crewSkillUseCrewId;
				this.shipSkillId = param.shipSkillId;
				this.damage = param.damage;
				this.heal = param.heal;
				this.airplaneCrashCount = param.airplaneCrashCount;
				this.otherTargetEffectValue = param.otherTargetEffectValue;
				this.actorUIEffectId = param.actorUIEffectId;
				this.targetUIEffectId = param.targetUIEffectId;
				this.delayAdjustment = param.delayAdjustment;
			}
		}
	}
}
