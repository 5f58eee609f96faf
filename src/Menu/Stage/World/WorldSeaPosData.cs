/*
 * Stores one map position per sea id, read as SeaPos[seaId]; by its header, index 0 holds no sea.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Marine.Menu.Stage.World
{
	public class WorldSeaPosData : ScriptableObject
	{
	    [Header("0番目はデータなし　海域IDから取得")]
		[SerializeField,Header("海域マーカーの座標（X座標：マップBgのX座標, Y座標：カーソルのY座標）")]
		private List<Vector3> seaPos = new List<Vector3>();

		public List<Vector3> SeaPos
		{
			get
			{
				return seaPos;
			}
		}
	}
}
