/*
 * ScriptableObject bundling one mesh info asset and one texture info asset per ship, with a helper
 * building the asset name from a ship id.
 */
using UnityEngine;

namespace Marine.Ship
{
	public class ShipAssetInfo : ScriptableObject
	{
		[SerializeField][Header("メッシュ情報")] private MeshAssetInfo meshAssetInfo;
		[SerializeField][Header("テクスチャ情報")] private TextureAssetInfo materialAssetInfo;

		public static string GetName(int shipId)
		{
			// D5 pads to at least five digits: id 42 gives "ShipAssetInfo_00042", 123456 keeps all
			// six digits, and -42 gives "ShipAssetInfo_-00042".
			return string.Format("ShipAssetInfo_{0:D5}", shipId);
		}

		public MeshAssetInfo MeshAssetInfo => meshAssetInfo;

		public TextureAssetInfo MaterialAssetInfo => materialAssetInfo;

		/// <summary>
		/// Overwrites both references as given; null is stored without complaint.
		/// </summary>
		public void Initialize(MeshAssetInfo meshAssetInfo, TextureAssetInfo materialAssetInfo)
		{
			this.meshAssetInfo = meshAssetInfo;
			this.materialAssetInfo = materialAssetInfo;
		}
	}
}
