/*
 * A component with no fields whose empty Start does nothing at runtime.
 */
using UnityEngine;
using Marine.Battle.Logic;

namespace Marine.Battle
{
	//---------------------
	/// <summary>
	/// 機材と航空母艦を持つMonoBehaviourを紐付けるためのコンポーネント
	/// </summary>
	//---------------------
	public class BattleEnvironmentAirPlaneController : MonoBehaviour
	{
		void Start()
		{
		}
	}
}
