/*
 * Stores per-area expedition map entries as a ScriptableObject asset. Each entry pairs an area id
 * with its map sprite and a marker position.
 */
namespace Marine.Menu.Home.Port.Expedition
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[CreateAssetMenu( menuName = "ScriptableObject/Expedition/AreaMapData", fileName = "expedition_map_01")]
	public class ExpeditionAreaImageData : ScriptableObject 
	{
		[SerializeField]
		private List<ExpeditionAreaMapData> expeditionAreaMapDataList;

		public List<ExpeditionAreaMapData> ExpeditionAreaMapDataList{
			get{ return this.expeditionAreaMapDataList; }
		}
	}

	/// <summary>
	/// Expedition Area Map Data.
	/// </summary>
	[Serializable]
	public class ExpeditionAreaMapData 
	{
		// 高さは234.  各海域のマップの中心座標を表示する位置にするための高さ値
		private const float ImageHeight = 234f;
		[SerializeField]
		private int areaId;
		public int AreaId{ 
			get { return this.areaId; }
		}

		[SerializeField]
		private Sprite areaMapSprite;
		public Sprite AreaMapSprite{
			get { return this.areaMapSprite; }
		}
		[SerializeField]
		private Vector2 markerPosition;
		public Vector2 MarkerPosition{
			// The stored y is flipped against the height of 234, so a marker saved at (50, 34) is
			// returned as (50, 200). A new Vector2 is built on each read.
			get { return new Vector2(this.markerPosition.x, ImageHeight - this.markerPosition.y); }
		}

	}
}
