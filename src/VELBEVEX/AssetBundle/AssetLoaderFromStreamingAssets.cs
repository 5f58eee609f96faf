/*
 * Loads asset bundles from local files with AssetBundle.LoadFromFileAsync, using the base class
 * queue. Load and LoadScene do not start work directly: they park a closure through
 * SetManifestLoadedDelegate, the base class runs it once the manifest is loaded, and the closure
 * goes through LoadFile or LoadSceneFile. The base queue then calls LoadBundle for each bundle.
 * LoadBundle builds the file path from the lowercased name and optional hash, copies progress into
 * the entry, and fails with a Timeout error when loading takes too long.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using System;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// アセットバンドルを使用したアセットの非同期読み込み
    /// </summary>
    public class AssetLoaderFromStreamingAssets : AssetLoaderBase
    {
        /// <summary>
        /// Singleton reference used by CreateInstance and cleared by Release.
        /// </summary>
        private static AssetLoaderFromStreamingAssets instance = null;


        public static AssetLoaderFromStreamingAssets CreateInstance()
        {
            if (null == instance)
            {
                var gameObject = new GameObject();
                instance = gameObject.AddComponent<AssetLoaderFromStreamingAssets>();
                gameObject.name = instance.GetType().ToString();

                DontDestroyOnLoad(instance);
            }

            return instance;
        }

        // アセットバンドルに格納したファイルを呼んで、指定したアセットを返す
        public override void Load<T>
        (
            string assetBundleName,
            string assetName,
            bool isAutoUnload,
            Action<T> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent
        )
        {
            // Parked until the manifest exists, because Request needs it to resolve dependencies.
            SetManifestLoadedDelegate(() =>
            {
                LoadFile<T>(assetBundleName, assetName, isAutoUnload, completedEvent, errorEvent, retryHandlingEvent);
            });
        }

        public override void Load<T>(string assetBundleName, bool isAutoUnload, Action<T> completedEvent, Action<AssetBundleException> errorEvent, RetryHandlingDelegate retryHandlingEvent)
        {
            SetManifestLoadedDelegate(() =>
            {
                // The asset name is the text after the last slash, e.g. ui/title loads title;
                // without a slash LastIndexOf gives -1, so the whole name is used.
                var assetName = assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
                LoadFile<T>(assetBundleName, assetName, isAutoUnload, completedEvent, errorEvent, retryHandlingEvent);
            });
        }

        public override void LoadScene(string assetBundleName, string sceneName, LoadSceneMode sceneMode = LoadSceneMode.Additive, Action<Scene> completedEvent = null, Action<AssetBundleException> errorEvent = null)
        {
            SetManifestLoadedDelegate(() =>
            {
                LoadSceneFile(assetBundleName, sceneName, sceneMode, completedEvent, errorEvent);
            });
        }

        public override void Release()
        {
            // The base Release runs first so every entry and the manifest are released before the
            // component is destroyed.
            base.Release();

            Destroy(gameObject);
            instance = null;
        }



        /// <summary>
        /// マニフェスト読み込み
        /// </summary>
        protected override void LoadManifest(string url, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            var loadRequest = UnityEngine.AssetBundle.LoadFromFileAsync(url);

            this.UpdateAsObservable().First(_ => loadRequest.isDone).Subscribe(
                _ =>
                {
                    // A finished request with no bundle is reported as a Null error rather than
                    // passed on.
                    var bundle = loadRequest.assetBundle;
                    if (null != bundle)
                    {
                        completedEvent(bundle);
                    }
                    else
                    {
                        errorEvent(new AssetBundleException(ErrorType.Null));
                    }
                });
        }

        /// <summary>
        /// バンドルを読み込み
        /// </summary>
        protected override void LoadBundle(CachedAssetBundleData cachedAssetData, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            // Same path rule as IsAlreadyDownloaded, so both agree on which file a bundle name
            // maps to.
            string url = AssetBundleUtil.PlatformBaseUrl.UrlCombine(cachedAssetData.AssetBundleName.ToLower());
            if (AssetBundleConfig.IsAppendHashName)
            {
                url = string.Format("{0}_{1}", url, assetBundleManifest.GetAssetBundleHash(cachedAssetData.AssetBundleName));
            }

            var loadRequest = UnityEngine.AssetBundle.LoadFromFileAsync(url);

            this.UpdateAsObservable()
                .Select(_ => loadRequest.isDone)
                .Do(isDone =>
                {
                    // Progress is copied into the entry only while the request is still running.
                    if (!isDone)
                    {
                        cachedAssetData.Progress = loadRequest.progress;
                    }
                })
                .Distinct()
                .Timeout(TimeSpan.FromSeconds(AssetBundleConfig.TimeOutSeconds))
                .CatchIgnore((System.TimeoutException ex) =>
                {
                    // Distinct lets only the first false and the final true through, so the
                    // timeout covers the whole load; after TimeOutSeconds without completion the
                    // TimeoutException becomes a Timeout error and the stream ends without
                    // completedEvent.
                    errorEvent(new AssetBundleException(ErrorType.Timeout));
                })
                .Where(isDone => isDone)
                .Take(1)
                .Subscribe(_ =>
                {
                    // A request that finished without a bundle, such as for a missing file, is
                    // reported as a Null error.
                    var asset = loadRequest.assetBundle;
                    if (null != asset)
                    {
                        completedEvent(asset);
                    }
                    else
                    {
                        errorEvent(new AssetBundleException(ErrorType.Null));
                    }
                });
        }
    }
}
