/*
 * Stores battle reward rows as a Unity asset, each with a reward type, a reward id, an item name
 * and a count. Unity serializes the private fields, and the properties expose them for reading and
 * writing.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Marine.Battle
{
	public class BattleRewardListExcelData : ScriptableObject
	{
		public List<Param> param = new List<Param> ();
		
		[System.Serializable]
		public class Param
		{
			[SerializeField]
			private int rewardType = 0;
			[SerializeField]
			private int rewardId = 0;
			[SerializeField]
			private string itemName;
			[SerializeField]
			private int rewardCount = 0;

			public int RewardType
			{
				set
				{
					this.rewardType = value;
				}
				get
				{
					return this.rewardType;
				}
			}
			public int RewardId
			{
				set
				{
					this.rewardId = value;
				}
				get
				{
					return this.rewardId;
				}
			}
			public string ItemName
			{
				set
				{
					this.itemName = value;
				}
				get
				{
					return this.itemName;
				}
			}
			public int RewardCount
			{
				set
				{
					this.rewardCount = value;
				}
				get
				{
					return this.rewardCount;
				}
			}

			/// <summary>
			/// Copies the four fields from param; the item name string is shared as a reference,
			/// and every other field is a value type.
			/// </summary>
			public virtual void SetData ( Param param )
			{
				this.rewardType = param.rewardType;
				this.rewardId = param.rewardId;
				this.itemName = param.itemName;
				this.rewardCount = param.rewardCount;
			}
		}
	}
}
