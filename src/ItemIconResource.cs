/*
 * Stores the icon data of one item type, indexed by id. Get returns null for an id at or past the
 * end, which BasicAssets treats as missing.
 */
using UnityEngine;
using UniRx;

namespace Marine
{
	/// <summary>
	/// 艦、乗員、艦部品以外のアイテム用アイコンのアセット
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/BasicAssets/ItemIconResource")]
	public class ItemIconResource : ScriptableObject, IResourceCreater
	{
		[SerializeField] private ItemIconData[] Datas;

		public int Count
		{
			get { return this.Datas.Length; }
		}

		public ItemIconData Get(long id)
		{
			if (id >= this.Datas.Length)
			{
				return null;
			}
			return this.Datas[id];
		}
	}
}
