/*
 * Groups the load UIs for mesh, point data and texture, initializes them and re-exposes their load
 * streams. When a non-null mesh asset loads, it enables the point-data button and fills that UI
 * with the prefab's BattleShipModel point info.
 */
using UnityEngine;
using UniRx;
using Marine.Ship;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// データロードに関わる窓.
	/// </summary>
	public class DataLoadWindowPresenter : MonoBehaviour
	{
		[SerializeField]
		[Header("View")]
		private DataLoadWindowView view;
		[SerializeField]
		[Header("艦3Dモデル指定UI")]
		private ShipModelLoadUIPresenter shipModelLoadUI;
		[SerializeField]
		[Header("座標データ指定UI")]
		private NullObjectLoadUIPresenter nullObjectLoadUI;
		[SerializeField]
		[Header("テクスチャ指定UI")]
		private ShipTextureLoadUIPresenter shipTextureLoadUI;

		/// <summary>
		/// 座標データアセット情報がロードされた時のストリーム.
		/// </summary>
		/// <returns></returns>
		public System.IObservable<NullObjectAssetInfo> OnLoadNullObjectAsObservable()
		{
			return nullObjectLoadUI.OnLoadAsObservable();
		}

		/// <summary>
		/// モデルアセット情報がロードされた時のストリーム.
		/// </summary>
		/// <returns></returns>
		public System.IObservable<MeshAssetInfo> OnLoadMeshAsObservable()
		{
			return shipModelLoadUI.OnLoadAsObservable();
		}

		/// <summary>
		/// テクスチャアセット情報がロードされた時のストリーム.
		/// </summary>
		/// <returns></returns>
		public System.IObservable<TextureAssetInfo> OnLoadTextureAsObservable()
		{
			return shipTextureLoadUI.OnLoadAsObservable();
		}

		/// <summary>
		/// 初期設定.
		/// </summary>
		public void Initialize()
		{
			// 各Presenterを初期化.
			shipModelLoadUI.Initialize();
			shipTextureLoadUI.Initialize();
			nullObjectLoadUI.Initialize();

			// メッシュのロードされた時に、傘などの座標を設定できるようにする.
			shipModelLoadUI.OnLoadAsObservable().Where(asset => asset != null)
				.Subscribe(asset =>
				{
					// This runs on every non-null mesh load, so each new mesh replaces the point
					// data shown. The prefab must carry a BattleShipModel component for
					// NullObjectInfo to be read.
					nullObjectLoadUI.SetButtonActive(true);
					nullObjectLoadUI.SetNullObject(asset.Prefab.GetComponent<Battle.Model.BattleShipModel>().NullObjectInfo);
				});
		}
	}
}
