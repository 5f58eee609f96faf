/*
 * ScriptableObject holding one FBX GameObject reference.
 */
using UnityEngine;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦モデルデータクラス.
	/// </summary>
	public class ShipModelData : ScriptableObject
	{
		public GameObject FBX;
	}
}
