/*
 * Singleton that spawns its effect asset's bomb particle prefab as a child of itself at a given
 * world position, marking a point.
 */
using UnityEngine;
using Marine.Battle;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 座標位置を確認しやすくするために、エフェクトを流すようなメソッド.
	/// </summary>
	public class PreviewEffectManager : SingletonMonoBehaviour<PreviewEffectManager>
	{
		[SerializeField]
		private BattleEffectScriptableObject effect;

		public void CreateEffect(NullObjectType type, Vector3 position)
		{
			var prevObjectClone = effect.BombParticlePrefab;
			// The cast needs BombParticlePrefab to be a Transform. Position is set after
			// parenting, so it is in world space.
			var objectClone = GameObject.Instantiate(prevObjectClone) as Transform;
			objectClone.parent = this.transform;
			objectClone.position = position;
		}
	}
}
