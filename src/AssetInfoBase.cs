/*
 * Abstract ScriptableObject base that holds a single model prefab reference, read and written
 * through one setter and one getter with no checks.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Marine
{
	public abstract class AssetInfoBase : ScriptableObject
	{
		public const string DefaultAssetName = "AssetInfo";
		
		/// <summary>
		/// FormerlySerializedAs lets data serialized under either listed field name load into
		/// modelPrefab.
		/// </summary>
		[FormerlySerializedAs("shipModelPrefab")]
		[FormerlySerializedAs("ShipModelPrefab")]
		[SerializeField] private GameObject modelPrefab;

		protected AssetInfoBase()
		{
			
		}

		public void SetModelPrefab(GameObject prefab)
		{
			modelPrefab = prefab;
		}

		public GameObject GetModelPrefab()
		{
			return modelPrefab;
		}
	}
}
