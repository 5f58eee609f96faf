/*
 * Wraps one item icon sprite; the parameterless constructor leaves it null.
 */
using System;
using UnityEngine;

namespace Marine
{
	/// <summary>
	/// アイテム別アイコンデータ
	/// </summary>
	[Serializable]
	public class ItemIconData
	{
		[SerializeField] private Sprite icon;
		public Sprite Icon { get { return this.icon; } }

		public ItemIconData()
		{
		}

		public ItemIconData(Sprite icon)
		{
			this.icon = icon;
		}
	}
}
