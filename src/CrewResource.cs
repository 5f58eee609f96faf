/*
 * Holds crew position names and icons, plus the per-rarity icon backgrounds and frames, looked up
 * by index through GetPosition and GetRarity.
 */
using System;
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// 乗組員リソースまとめたやつ
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/CrewResource")]
	public class CrewResource : ScriptableObject, IResourceCreater
	{
		[SerializeField] private int positionNum;
		public int PositionNum { get { return this.positionNum; } }
		[SerializeField]
		private int rarityNum;
		public int RarityNum { get { return this.rarityNum; } }

		[SerializeField]
		private Position[] positions;
		[SerializeField]
		private Rarity[] rarities;

		/// <summary>
		/// The index is used as is with no range check, so it must lie within positions;
		/// positionNum is a separate inspector value and is not checked against it.
		/// </summary>
		public Position GetPosition(int position)
		{
			return this.positions[position];
		}

		public Rarity GetRarity(int rarity)
		{
			return this.rarities[rarity];
		}

		[System.Serializable]
		public struct Position
		{
			public string Name;
			public Sprite Icon;
		}

		[System.Serializable]
		public struct Rarity
		{
			public Sprite IconSmallBg;
			public Sprite IconMiddleBg;
			public Sprite IconMiddleFrame;
			public Sprite IconMiddleBlank;
		}
	}
}
