using System;
using System.Linq;
using VELBEVEX.AssetBundle;
using UniRx;
using UnityEngine;

namespace Marine.AssetBundle
{
    /// <summary>
    /// 艦船モデルローダー基底クラス
    /// </summary>
    public abstract class ModelLoaderBase : MonoBehaviour
    {
		/// <summary>
		/// Each loader instance has its own cache. Subclass instances do not share cached assets.
		/// </summary>
		AssetLoaderWithCache<AssetInfoBase> loader = new AssetLoaderWithCache<AssetInfoBase>();

		/// <summary>
		/// キャッシュしているリソースの破棄
		/// </summary>
		public void ClearCache()
		{
			// Drops both the cached assets and any pending load subjects.
			loader.ClearCache();
		}
		/// <summary>
		/// アセットのロード
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		protected virtual IObservable<GameObject> LoadAssetAsObservable(string assetBundleName, string assetName)
		{
			// Uncached; each call loads again.
			return loader.LoadAssetAsObservable(assetBundleName, assetName).Select(info => info.GetModelPrefab());
		}

		/// <summary>
		/// キャッシュを利用してアセットをロードするメソッド
		/// </summary>
		/// <param name="assetBundleName">Asset bundle name.</param>
		/// <param name="assetName">Asset name.</param>
		protected virtual IObservable<GameObject> LoadAssetAsObservableWithCache(string assetBundleName, string assetName)
		{
			// Select runs per emission, so GetModelPrefab is called for every subscriber,
			// including cache hits.
			return loader.LoadAssetAsObservableWithCache(assetBundleName, assetName).Select(info => info.GetModelPrefab());
		}
    }
}
