/*
 * Keeps, as a singleton reachable from any scene, the asset names the loading screen must download
 * and a one-shot callback for when loading ends. Callers set the names before switching to the
 * loading scene, and assets already downloaded are filtered out.
 */
using System.Collections.Generic;
using UniRx;
using VELBEVEX;
using VELBEVEX.AssetBundle;
using Marine;

namespace Marine
{
	/// <summary>
	/// ローディング画面で読み込ませる画像の情報を保持しているクラス
	/// 他のシーンから容易にアクセスできるようにシングルトン
	/// </summary>
	public class LoadingModel : SingletonClass<LoadingModel>
	{
		public string[] LoadingAssetNames { get; private set; }

		/// <summary>
		/// 読み込まれるデータが存在しているかどうか
		/// </summary>
		public bool IsExistLoadingAsset{ get{ return 0 < LoadingAssetNames.Length; } }

		/// <summary> 読み込み完了時に呼ばれる </summary>
		public System.Action LoadCompletedEvent{ get; set; }

		/// <summary>
		/// 各画面から呼ばれて読み込むアセットを設定する
		/// </summary>
		public void SetDefaultAssets()
		{
			SetLoadingAssetNames( SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.LoginAssets );
		}

		/// <summary>
		/// ローディング画面で読み込むアセットの名前リストを設定する。
		/// 同じアセットであった場合は読み込まない
		/// </summary>
		/// <param name="assetNames"></param>
		public void SetLoadingAssetNames( string[] assetNames )
		{
			var loadAssets = new List<string> ();
			foreach (var asset in assetNames) {
				// 同じアセットがすでに読み込まれていなければ、読み込むリストに追加する
				if (!AssetLoader.IsAlreadyDownloaded (asset, true)) {
					loadAssets.Add (asset);
				}
			}
			// The array is replaced on every call, so an empty or fully downloaded input leaves a
			// zero-length list, which IsExistLoadingAsset reports as false.
			LoadingAssetNames = loadAssets.ToArray ();
		}

		/// <summary>
		/// ローディング終了時に呼ばれる
		/// </summary>
		public void OnLoadCompleted()
		{
			if (LoadCompletedEvent != null) {
				LoadCompletedEvent ();
				// Cleared after running, so later calls do nothing until a new callback is
				// assigned.
				LoadCompletedEvent = null;
			}
		}
	}
}
