/*
 * Stores crew master rows as a Unity ScriptableObject asset. Each Param holds a master id, a name,
 * and integer image, country and voice type values. Unity serializes the private fields marked
 * SerializeField, and the properties give read-write access without checks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleCrewMasterData : ScriptableObject
	{
		/// <summary>
		/// Rows stay in list order, and nothing here indexes them by MasterId or rejects duplicate
		/// ids.
		/// </summary>
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int masterId = 0;
			[SerializeField]
			private string name;
			[SerializeField]
			private int imageId = 0;
			[SerializeField]
			private int countryId = 0;
			[SerializeField]
			private int voiceType = 0;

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
			public int ImageId
			{
				set
				{
					this.imageId = value;
				}
				get
				{
					return this.imageId;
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
			public int VoiceType
			{
				set
				{
					this.voiceType = value;
				}
				get
				{
					return this.voiceType;
				}
			}

			/// <summary>
			/// Copies every field from param, so a null param throws on the first read.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.masterId = param.masterId;
				this.name = param.name;
				this.imageId = param.imageId;
				this.countryId = param.countryId;
				this.voiceType = param.voiceType;
			}
		}
	}
}
