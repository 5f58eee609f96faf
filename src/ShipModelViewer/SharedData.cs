using Marine.Ship;
using UnityEngine;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// データをシーン間で受け渡すための情報を持つクラス.
	/// </summary>
	public class SharedData : SingletonMonoBehaviour<SharedData>
	{
		/// <summary>
		/// 艦モデルの生成先のTransform.
		/// </summary>
		[SerializeField]
		[Header("艦モデルの生成先のTransform")]
		private Transform shipInstantiateTransform;
		/// <summary>
		/// カメラ位置(斜め)
		/// </summary>
		[SerializeField]
		[Header("カメラ位置(斜め)")]
		private Transform quarterViewCameraPosition;
		/// <summary>
		/// カメラ位置(真横)
		/// </summary>
		[SerializeField]
		[Header("カメラ位置(真横)")]
		private Transform sideViewCameraPosition;
		/// <summary>
		/// カメラ位置(真上)
		/// </summary>
		[SerializeField]
		[Header("カメラ位置(真上)")]
		private Transform topViewCameraPosition;
		/// <summary>
		/// カメラ位置(正面)
		/// </summary>
		[SerializeField]
		[Header("カメラ位置(正面)")]
		private Transform frontViewCameraPosition;

		/// <summary>
		/// 艦モデルの生成先のTransform.
		/// </summary>
		public Transform ShipInstantiateTransform
		{
			get
			{
				return shipInstantiateTransform;
			}
		}
		/// <summary>
		/// カメラ位置(斜め)
		/// </summary>
		public Transform QuarterViewCameraPosition
		{
			get
			{
				return quarterViewCameraPosition;
			}
		}
		/// <summary>
		/// カメラ位置(真横)
		/// </summary>
		public Transform SideViewCameraPosition
		{
			get
			{
				return sideViewCameraPosition;
			}
		}
		/// <summary>
		/// カメラ位置(真上)
		/// </summary>
		public Transform TopViewCameraPosition
		{
			get
			{
				return topViewCameraPosition;
			}
		}
		/// <summary>
		/// カメラ位置(正面)
		/// </summary>
		public Transform FrontViewCameraPosition
		{
			get
			{
				return frontViewCameraPosition;
			}
		}

		/// <summary>
		/// 読み込んだメッシュアセット情報.
		/// </summary>
		public MeshAssetInfo MeshAssetInfo { get; set; }

		/// <summary>
		/// 読み込んだテクスチャアセット情報.
		/// </summary>
		public TextureAssetInfo TextureAssetInfo { get; set; }

		/// <summary>
		/// 生成した戦艦クラス.
		/// </summary>
		public Battle.Model.BattleShipModel BattleShipModel { get; set; }

		/// <summary>
		/// 読み込んだメッシュアセット名.
		/// </summary>
		public string MeshName { get; set; }

		/// <summary>
		/// 読み込んだテクスチャアセット名.
		/// </summary>
		public string TextureName { get; set; }
	}
}
