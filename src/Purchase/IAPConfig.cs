/*
 * A ScriptableObject asset that holds the Google Play public keys (release and development) and
 * the product lists for each platform, exposed read-only. IAPManager picks DevPublicKey in debug
 * mode and reads AndroidProductDatas in its parameterless Initialize.
 */
using UnityEngine;



namespace Marine.Purchase
{

	[CreateAssetMenu(menuName = "ScriptableObject/IAPConfig", fileName = "IAPConfig", order = 10001)]
	public class IAPConfig : ScriptableObject
	{
		#region // properties

		public string PublicKey { get { return this.publicKey; } }
		public string DevPublicKey { get { return this.devPublicKey; } }
		public ProductData[] IOSProductDatas { get { return this.iOSProductDatas; } }
		public ProductData[] AndroidProductDatas { get { return this.androidProductDatas; } }

		#endregion //properties

		#region // private strings

		[SerializeField]
		private string publicKey;

		[SerializeField]
		private string devPublicKey;

		[SerializeField]
		private ProductData[] iOSProductDatas;

		[SerializeField]
		private ProductData[] androidProductDatas;
		#endregion //private strings
	}
}
