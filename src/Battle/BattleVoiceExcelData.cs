/*
 * Stores battle voice rows as a Unity asset, each pairing an integer voice type and category with
 * a resource name string and a message string. Unity serializes the private fields, and the
 * properties expose them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleVoiceExcelData : ScriptableObject
	{
		/// <summary>
		/// Rows keep their asset order, and duplicate voice types are not rejected here.
		/// </summary>
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int voiceType = 0;
			[SerializeField]
			private int voiceCategoryType = 0;
			[SerializeField]
			private string resouceName;
			[SerializeField]
			private string message;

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
			public int VoiceCategoryType
			{
				set
				{
					this.voiceCategoryType = value;
				}
				get
				{
					return this.voiceCategoryType;
				}
			}
			public string ResouceName
			{
				set
				{
					this.resouceName = value;
				}
				get
				{
					return this.resouceName;
				}
			}
			public string Message
			{
				set
				{
					this.message = value;
				}
				get
				{
					return this.message;
				}
			}

			/// <summary>
			/// Copies the two ints and the two string references from param.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.voiceType = param.voiceType;
				this.voiceCategoryType = param.voiceCategoryType;
				this.resouceName = param.resouceName;
				this.message = param.message;
			}
		}
	}
}
