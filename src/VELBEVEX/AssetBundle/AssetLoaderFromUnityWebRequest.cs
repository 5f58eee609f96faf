/*
 * Loads asset bundles and scenes from a server, deferring each request through
 * SetManifestLoadedDelegate until the manifest has been fetched. The manifest is fetched without a
 * hash, while bundles are fetched with the manifest's hash so Unity's cache can reuse a copy whose
 * hash has not changed. Both go through Send, which polls the request once per frame on this
 * component, reports progress, applies a timeout and turns the result into a bundle or an
 * AssetBundleException. One instance exists at a time; Release destroys it so the next
 * CreateInstance builds a fresh one.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using System;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// サーバーからアセットバンドルをダウンロードして読み込む (LoadType.Network)
    /// </summary>
    public class AssetLoaderFromUnityWebRequest : AssetLoaderBase
    {
        /// <summary>
        /// Set by CreateInstance and cleared by Release; nothing else assigns it.
        /// </summary>
        private static AssetLoaderFromUnityWebRequest instance = null;

        public static AssetLoaderFromUnityWebRequest CreateInstance()
        {
            if (null == instance)
            {
                // Singleton that survives scene changes, like the other loaders.
                var gameObject = new GameObject(typeof(AssetLoaderFromUnityWebRequest).ToString());
                instance = gameObject.AddComponent<AssetLoaderFromUnityWebRequest>();

                DontDestroyOnLoad(instance);
            }

            return instance;
        }

        public override void Load<T>(string assetBundleName, string assetName, bool isAutoUnload, Action<T> completedEvent, Action<AssetBundleException> errorEvent, RetryHandlingDelegate retryHandlingEvent)
        {
            // Loads wait in the queue until the manifest has been downloaded.
            SetManifestLoadedDelegate(() =>
            {
                LoadFile<T>(assetBundleName, assetName, isAutoUnload, completedEvent, errorEvent, retryHandlingEvent);
            });
        }

        public override void Load<T>(string assetBundleName, bool isAutoUnload, Action<T> completedEvent, Action<AssetBundleException> errorEvent, RetryHandlingDelegate retryHandlingEvent)
        {
            SetManifestLoadedDelegate(() =>
            {
                // The asset is named after the last part of the bundle name, e.g. "ui/icon" gives "icon".
                var assetName = assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
                // If the name has no '/', LastIndexOf returns -1 and the whole name becomes the
                // asset name.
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
            base.Release();

            // Destroy takes effect at the end of the frame, but instance is cleared right away, so
            // a CreateInstance in the same frame already makes a new object.
            Destroy(gameObject);
            instance = null;
        }

        /// <summary>
        /// マニフェスト読み込み (キャッシュしない)
        /// </summary>
        protected override void LoadManifest(string url, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            var request = UnityWebRequestAssetBundle.GetAssetBundle(url);
            Send(request, null, completedEvent, errorEvent);
        }

        /// <summary>
        /// バンドル読み込み (ハッシュが同じならキャッシュから)
        /// </summary>
        protected override void LoadBundle(CachedAssetBundleData cachedAssetData, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            // Depends on assetBundleManifest already being set, which holds because loads run only
            // after the manifest callback.
            var hash = assetBundleManifest.GetAssetBundleHash(cachedAssetData.AssetBundleName);
            // The bundle name is lowercased before it is joined to the platform base URL, so
            // mixed-case names still map to one server path.
            string url = AssetBundleUtil.PlatformBaseUrl.UrlCombine(cachedAssetData.AssetBundleName.ToLower());
            if (AssetBundleConfig.IsAppendHashName)
            {
                // Same "name_hash" form that IsAlreadyDownloaded checks in the cache.
                url = string.Format("{0}_{1}", url, hash);
            }

            // Unity caches by URL and hash together; a crc of 0 skips the CRC check.
            var request = UnityWebRequestAssetBundle.GetAssetBundle(url, hash, 0);
            Send(request, cachedAssetData, completedEvent, errorEvent);
        }

        private void Send(UnityWebRequest request, CachedAssetBundleData cachedAssetData, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            // The request is started before polling begins; the stream below only observes it.
            request.SendWebRequest();

            // UpdateAsObservable emits once per frame while this component is active, so polling
            // stops if the object is destroyed.
            this.UpdateAsObservable()
                .Select(_ => request.isDone)
                .Do(isDone =>
                {
                    // Progress is copied only while the request is still running; manifest
                    // requests pass null and have none.
                    if (!isDone && cachedAssetData != null)
                    {
                        cachedAssetData.Progress = request.downloadProgress;
                    }
                })
                .Distinct()
                .Timeout(TimeSpan.FromSeconds(AssetBundleConfig.TimeOutSeconds))
                .CatchIgnore((TimeoutException ex) =>
                {
                    // Because Distinct passes only the first false and the final true, Timeout
                    // limits the whole download from the first frame, not idle time: with
                    // TimeOutSeconds 30, a download still running after 30 seconds fails even
                    // while bytes arrive. CatchIgnore then ends the stream, so the Subscribe below
                    // is skipped.
                    request.Dispose();
                    errorEvent(new AssetBundleException(ErrorType.Timeout));
                })
                .Where(isDone => isDone)
                .Take(1)
                .Subscribe(_ =>
                {
                    // ProtocolError covers any HTTP error status, so a 500 is reported as NotFound
                    // just like a 404.
                    if (request.result == UnityWebRequest.Result.ConnectionError)
                    {
                        errorEvent(new AssetBundleException(ErrorType.NotConnected));
                    }
                    else if (request.result == UnityWebRequest.Result.ProtocolError)
                    {
                        errorEvent(new AssetBundleException(ErrorType.NotFound));
                    }
                    else
                    {
                        // Any other result, including a data processing error, reaches here; a
                        // bundle that cannot be read comes back null and is reported as
                        // ErrorType.Null.
                        var bundle = DownloadHandlerAssetBundle.GetContent(request);
                        if (null != bundle)
                        {
                            completedEvent(bundle);
                        }
                        else
                        {
                            errorEvent(new AssetBundleException(ErrorType.Null));
                        }
                    }
                    // Disposed only after the callbacks have run, since the bundle is taken from
                    // the request's download handler.
                    request.Dispose();
                });
        }
    }
}
