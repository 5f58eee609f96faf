/*
 * Opens the shared selection window and enables only the names that have a MeshAssetInfo at
 * "Ships/High/Mesh/<name>/MeshAssetInfo" in Resources. It shows the chosen name and emits the
 * loaded asset.
 */
using UnityEngine;
using UniRx;
using Marine.Ship;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦3Dモデルロードに関わるPresenter.
	/// </summary>
	public class ShipModelLoadUIPresenter : MonoBehaviour
	{
		[SerializeField]
		private ShipModelLoadUIView view;

		/// <summary>
		/// モデル選択Windowのパーツの座標.
		/// </summary>
		[Header("モデル選択UI")]
		[SerializeField]
		private DataSelectWindowPresenter modelSelectWindow;

		/// <summary>
		/// デフォルトで検索するフォルダ.
		/// </summary>
		private const string DefaultDirectory = "Assets/AssetBundleFromAssets/ByDirectory/Resources/Ships/High/Mesh";

		private Subject<MeshAssetInfo> onLoadModelSubject = new Subject<MeshAssetInfo>();

		public System.IObservable<MeshAssetInfo> OnLoadAsObservable()
		{
			return onLoadModelSubject;
		}

		public void Initialize()
		{
			// 選択した艦のメッシュ情報をResourcesからロードする.
			System.Func<string, MeshAssetInfo> load = name => Resources.Load<MeshAssetInfo>(string.Format("Ships/High/Mesh/{0}/MeshAssetInfo", name));
			view.Button.OnClickAsObservable().Subscribe(_ => modelSelectWindow.Open(name => load(name) != null, name =>
			{
				view.NameText.text = name;
				// The asset is loaded again here. Subscribers such as DataLoadWindowPresenter
				// ignore null values.
				onLoadModelSubject.OnNext(load(name));
			}));
		}
	}
}
