/*
 * Stores crew skill master rows, each a master id and a name, as a Unity asset that Unity
 * serializes through the private SerializeField fields.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleCrewSkillMasterData : ScriptableObject
	{
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int masterId = 0;
			[SerializeField]
			private string name;

			public int MasterId
			{
				set
				{
					this.masterId = value;
				}
				get
				{
					return this.masterId;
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

			/// <summary>
			/// Overwrites both fields with those of param.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.masterId = param.masterId;
				this.name = param.name;
			}
		}
	}
}
