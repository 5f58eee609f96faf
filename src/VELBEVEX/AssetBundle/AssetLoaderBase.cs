/*
 * Queues asset bundle loads behind a manifest and fetches them one at a time, while subclasses do
 * the actual file or network access through LoadManifest and LoadBundle. Initialize loads the
 * manifest and then starts two per-frame streams in StartRequest. The first runs load calls that
 * were parked on the static ManifestLoadedEvent. The second takes the first unfinished entry in
 * cachedAssetList and hands it to LoadBundle. Request adds a bundle and, recursively, its
 * dependencies to that list, so dependencies sit ahead of the bundle that needs them. An error
 * halts the queue until the retry handler retries, gives up on, or skips the entry; UnloadMain and
 * Release drop entries again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;

namespace VELBEVEX.AssetBundle
{
    public abstract class AssetLoaderBase : MonoBehaviour
    {
        /// <summary>
        /// Name of the asset inside the manifest bundle that holds the AssetBundleManifest;
        /// Initialize reads it with LoadAsset.
        /// </summary>
        private const string ManifestBundleName = "AssetBundleManifest";

        /// <summary>
        /// Static, so every loader instance shares the same parked calls; SetManifestLoadedDelegate
        /// adds them, the first StartRequest stream runs them once and empties the event, and
        /// Release drops any still waiting.
        /// </summary>
        protected static event ManifestLoadedDelegate ManifestLoadedEvent;
        /// <summary>
        /// Null until Initialize has loaded the manifest; Request and GetDependenciesBundleName
        /// need it set, and both StartRequest streams end on the first frame they see it null
        /// again.
        /// </summary>
        protected AssetBundleManifest assetBundleManifest;
        /// <summary>
        /// The single entry currently handed to LoadBundle; while it is set the queue stream picks
        /// nothing else, so bundles are fetched strictly one after another.
        /// </summary>
        protected CachedAssetBundleData loadingAsset;

        /// <summary>
        /// True while calls wait in ManifestLoadedEvent or any entry has not completed; an entry
        /// held back by a pending Exception also keeps it true.
        /// </summary>
        public virtual bool IsLoading { get { return null != ManifestLoadedEvent || cachedAssetList.Any(l => !l.IsLoadCompleted); } }
        /// <summary>
        /// Set when LoadBundle reports an error and cleared by each retry-handling callback; while
        /// it is set the queue stream starts no new download.
        /// </summary>
        public virtual AssetBundleException Exception { get; protected set; }


        public virtual void Initialize(Action completedEvent, Action<AssetBundleException> errorEvent)
        {
            // A repeated call after a successful Initialize only reports completion, so
            // StartRequest is not started a second time.
            if (null != assetBundleManifest)
            {
                completedEvent();
                return;
            }

            var url = AssetBundleUtil.PlatformBaseUrl.UrlCombine(AssetBundleUtil.PlatformFolderForAssetBundles);

            AssetBundleLog.Format("LoadManifest: {0}", url);

            // The manifest bundle is read from the platform folder under the base URL; the exact
            // path form comes from UrlCombine.
            LoadManifest
            (
                url,
                bundle =>
                {
                    if (bundle != null)
                    {
                        assetBundleManifest = bundle.LoadAsset<AssetBundleManifest>(ManifestBundleName);
                        // Unload(false) frees the manifest bundle but keeps the loaded
                        // AssetBundleManifest object alive, which is why the manifest stays usable
                        // after this.
                        bundle.Unload(false);
                        bundle = null;

                        // StartRequest must follow the assignment above, because both of its
                        // streams stop as soon as they see a null manifest.
                        StartRequest();

                        completedEvent();
                    }
                    else
                    {
                        // With no bundle the manifest stays null, so the loader remains
                        // uninitialized and Initialize can be called again.
                        errorEvent(new AssetBundleException(ErrorType.Null));
                    }
                },
                ex => errorEvent(ex)
            );
        }

        public virtual void UnloadScene(string assetBundleName, string sceneName, bool isUnloadScene, Action completedEvent)
        {
            if (isUnloadScene)
            {
                // The bundle is unloaded only after the scene has finished unloading, so the scene
                // is gone before the bundle it came from is released; a null operation is also
                // treated as finished.
                SceneManager.UnloadSceneAsync(sceneName).AsAsyncOperationObservable().First(o => null == o || o.isDone).Subscribe
                (
                    _ =>
                    {
                        UnloadMain(assetBundleName);

                        if (null != completedEvent)
                        {
                            completedEvent();
                        }
                    }
                );
            }
            else
            {
                // Only the bundle is unloaded on this path; the callback still runs afterwards.
                UnloadMain(assetBundleName);

                if (null != completedEvent)
                {
                    completedEvent();
                }
            }
        }

        /// <summary>
        /// Fetches a bundle and its dependencies without handing the bundle out: as soon as Request
        /// reports the main bundle, UnloadMain releases it again and only then does completedEvent
        /// run.
        /// </summary>
        public virtual void Download
        (
            string assetBundleName,
            Action completedEvent,
            Action<AssetBundleException> errorEvent = null,
            RetryHandlingDelegate retryHandlingEvent = null
        )
        {
            Request
            (
                assetBundleName,
                asset =>
                {
                    UnloadMain(assetBundleName);

                    completedEvent();
                },
                errorEvent,
                retryHandlingEvent
            );
        }

        public virtual float DownloadProgress()
        {
            // Reports the entry being fetched right now, or 0 when the queue is idle.
            return loadingAsset != null ? DownloadProgress(loadingAsset.AssetBundleName) : 0f;
        }

        public virtual float DownloadProgress(string assetBundleName)
        {
            float progress = 0f;

            // Names are compared lowercased, so Chara/A and chara/a find the same entry; a bundle
            // that was never requested or has already been unloaded reports 0.
            var cachedAsset = cachedAssetList.FirstOrDefault(asset => asset.AssetBundleName.ToLower() == assetBundleName.ToLower());
            if (cachedAsset != null)
            {
                progress = cachedAsset.TotalProgress;
            }

            return progress;
        }

        public virtual bool IsAlreadyDownloaded(string assetBundleName, bool isDependencies = false)
        {
            // Without the manifest there is no hash to compare against, so nothing counts as
            // downloaded.
            if (null == assetBundleManifest)
            {
                return false;
            }


            bool isCompleted = false;

            // The cache key is the lowercased name combined with the base URL, plus an underscore
            // and the manifest hash when IsAppendHashName is on.
            var url = AssetBundleUtil.PlatformBaseUrl.UrlCombine(assetBundleName.ToLower());
            if (AssetBundleConfig.IsAppendHashName)
            {
                url = string.Format("{0}_{1}", url, assetBundleManifest.GetAssetBundleHash(assetBundleName));
            }

            // Both URL and hash have to match, so a bundle whose hash changed in a newer manifest
            // reports false.
            isCompleted = Caching.IsVersionCached(url, assetBundleManifest.GetAssetBundleHash(assetBundleName));

            // Dependencies are checked only when asked for and when the main bundle is cached; the
            // first uncached one makes the result false and ends the loop.
            if (isDependencies && isCompleted)
            {
                foreach (var name in GetDependenciesBundleName(assetBundleName))
                {
                    url = AssetBundleUtil.PlatformBaseUrl.UrlCombine(name.ToLower());
                    if (AssetBundleConfig.IsAppendHashName)
                    {
                        url = string.Format("{0}_{1}", url, assetBundleManifest.GetAssetBundleHash(name));
                    }

                    if (!Caching.IsVersionCached(url, assetBundleManifest.GetAssetBundleHash(name)))
                    {
                        isCompleted = false;
                        break;
                    }
                }
            }


            return isCompleted;
        }

        /// <summary>
        /// マネージャを破壊する前には必ずリリースする
        /// </summary>
        public virtual void Release()
        {
            // Each entry is released with true, then the list, manifest and parked calls are
            // cleared; with the manifest null the StartRequest streams end on the next frame.
            foreach (var bundle in cachedAssetList)
            {
                bundle.Release(true);
            }

            cachedAssetList.Clear();
            assetBundleManifest = null;
            ManifestLoadedEvent = null;
        }

        /// <summary>
        /// Called from Initialize once the manifest is set; both streams run on this component's
        /// Update and end when the manifest is cleared.
        /// </summary>
        protected void StartRequest()
        {
            // マニフェストのロードが完了したら登録されているロード処理を実行する
            this.UpdateAsObservable().TakeWhile(_ => null != assetBundleManifest).Where(_ => null != ManifestLoadedEvent).Subscribe
            (
                _ =>
                {
                    ManifestLoadedEvent();
                    // The event is invoked and then emptied, so each parked call runs once; calls
                    // parked afterwards are run on a later frame.
                    ManifestLoadedEvent = null;
                }
            );

            // ロード待ちのアセットがあればダウンロードを行う
            this.UpdateAsObservable().TakeWhile(_ => null != assetBundleManifest)
                .Where(_ => null == loadingAsset && null == Exception)
                .Select(_ => cachedAssetList.FirstOrDefault(l => !l.IsLoadCompleted))
                .Where(asset => null != asset)
                .Subscribe(
                    asset =>
                    {
                        // Setting loadingAsset here blocks the stream's filter until the success
                        // or error path clears it again.
                        loadingAsset = asset;

                        // Checked before LoadBundle runs so the log can tell a cache hit from a
                        // fresh download.
                        var isAlreadyLoaded = IsAlreadyDownloaded(loadingAsset.AssetBundleName);

                        LoadBundle(asset,
                            bundle =>
                            {
                                AssetBundleLog.Succeeded(loadingAsset.AssetBundleName, null, isAlreadyLoaded);

                                // LoadCompleted marks the entry as done, so on a later frame
                                // FirstOrDefault moves on to the next unfinished entry.
                                loadingAsset.LoadCompleted(bundle);
                                loadingAsset = null;
                            },
                            ex =>
                            {
                                // Keeping Exception set halts the queue until one of the three
                                // callbacks below clears it.
                                Exception = ex;

                                AssetBundleLog.Error(ex.Message, loadingAsset.AssetBundleName, null);

                                // AssetLoader.RetryHandling picks one of the three callbacks,
                                // given the entry's own retry handler.
                                AssetLoader.RetryHandling(ex,
                                    () =>
                                    {
                                        // Both are cleared but the entry stays in the list
                                        // unfinished, so the queue fetches it again on the next
                                        // frame.
                                        loadingAsset = null;
                                        Exception = null;
                                    },
                                    () =>
                                    {
                                        // Exceptions thrown by the entry's error callbacks are
                                        // swallowed so the cleanup below still runs.
                                        try
                                        {
                                            loadingAsset.Error(ex);
                                        }
                                        catch (Exception) { }

                                        AssetBundleLog.Error("Error", loadingAsset.AssetBundleName, null);

                                        loadingAsset = null;
                                        Exception = null;

                                        AssetLoader.Release();
                                    },
                                    () =>
                                    {
                                        try
                                        {
                                            loadingAsset.Error(ex);
                                        }
                                        catch (Exception) { }

                                        AssetBundleLog.Error("Ignore", loadingAsset.AssetBundleName, null);

                                        // Removing the entry keeps the queue from selecting it
                                        // again; entries that depend on it stay in the list.
                                        cachedAssetList.Remove(loadingAsset);

                                        loadingAsset = null;
                                        Exception = null;
                                    },
                                    loadingAsset.RetryHandlingEvent
                                );
                            }
                        );
                    }
                );
        }

        /// <summary>
        /// メインアセットバンドルのロード処理を登録
        /// </summary>
        protected CachedAssetBundleData Request
        (
            string assetBundleName,
            Action<UnityEngine.AssetBundle> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent = null
        )
        {
            // A bundle already in the list only gets the new callbacks registered, and its first
            // retry handler is kept; otherwise each dependency is requested recursively with a
            // no-op callback before the new entry is appended, so for A needing B, B sits ahead of
            // A and is fetched first.
            var cachedAsset = cachedAssetList.FirstOrDefault(l => l.AssetBundleName.ToLower() == assetBundleName.ToLower());
            if (cachedAsset != null)
            {
                cachedAsset.Register(completedEvent, errorEvent);
            }
            else
            {
                // 依存関係を解決したものを含めたアセットバンドル群
                var dependencies = assetBundleManifest.GetAllDependencies(assetBundleName);
                var subCachedAssetLit = new List<CachedAssetBundleData>();
                foreach (var dependency in dependencies)
                {
                    // A dependency shared by several bundles resolves to the existing entry
                    // through the lookup above, so it is queued once.
                    subCachedAssetLit.Add(Request(dependency, ab => {}, errorEvent, retryHandlingEvent));
                }

                cachedAsset = new CachedAssetBundleData(assetBundleName, subCachedAssetLit.ToArray(), completedEvent, errorEvent, retryHandlingEvent);
                cachedAssetList.Add(cachedAsset);
            }

            return cachedAsset;
        }

        /// <summary>
        /// アセットバンドルに格納したファイルを呼んで、指定したアセットを返す
        /// </summary>
        protected void LoadFile<T>
        (
            string assetBundleName,
            string assetName,
            bool isAutoUnload,
            Action<T> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent
        ) where T : UnityEngine.Object
        {
            // With isAutoUnload the main bundle is unloaded after the callback whether the asset
            // was found or not; on a load error it is unloaded before errorEvent runs.
            Request(assetBundleName, ab =>
            {
                var file = ab.LoadAsset<T>(assetName);
                if (null != file)
                {
                    completedEvent(file);
                }
                else
                {
                    errorEvent(new AssetBundleException(ErrorType.Null));

                    AssetBundleLog.Error("Null", assetBundleName, assetName);
                }

                if (isAutoUnload)
                {
                    UnloadMain(assetBundleName);
                }
            }, err =>
            {
                UnloadMain(assetBundleName);

                errorEvent(err);
            }, retryHandlingEvent);
        }

        /// <summary>
        /// アセットバンドルに格納したシーンを呼んで、指定したシーンを返す
        /// </summary>
        protected void LoadSceneFile(string assetBundleName, string sceneName, LoadSceneMode sceneMode, Action<Scene> completedEvent, Action<AssetBundleException> errorEvent)
        {
            Request(assetBundleName, ab =>
            {
                // The scene is loaded only after Request reports its bundle, since a scene inside
                // a bundle can be found by name only while that bundle is loaded; the bundle stays
                // loaded for UnloadScene to release.
                var operation = SceneManager.LoadSceneAsync(sceneName, sceneMode);
                this.UpdateAsObservable().First(_ => operation.isDone).Subscribe(_ =>
                {
                    if (null != completedEvent)
                    {
                        completedEvent(SceneManager.GetSceneByName(sceneName));
                    }
                });

            }, err =>
            {
                UnloadMain(assetBundleName);

                errorEvent(err);
            });
        }

        /// <summary>
        /// メインアセットバンドルをアンロードする
        /// </summary>
        public void UnloadMain(string mainAssetBundle)
        {
            // Matching is case-insensitive like Request, and an unknown name does nothing; only
            // the entries that Release(false) hands back leave the list.
            var lowerMainAssetBundle = mainAssetBundle.ToLower();
            var cachedAsset = cachedAssetList.FirstOrDefault(l => l.AssetBundleName.ToLower() == lowerMainAssetBundle);
            if (cachedAsset != null)
            {
                foreach (var unloadAssetBundle in cachedAsset.Release(false))
                {
                    cachedAssetList.Remove(unloadAssetBundle);
                }
            }
        }

        protected void SetManifestLoadedDelegate(ManifestLoadedDelegate manifestLoadedEvent)
        {
            // The call stays parked until StartRequest runs it: it waits while Initialize is
            // unfinished and runs on the next frame afterwards.
            ManifestLoadedEvent += manifestLoadedEvent;
        }

        /// <summary>
        /// Nested dependencies are added before a bundle's direct ones, and Distinct keeps the
        /// first occurrence; for A needing B and C, and B needing C, the list is C, B, C and the
        /// result is C, B.
        /// </summary>
        protected string[] GetDependenciesBundleName(string mainAssetBundleName)
        {
            var assetBundleNameDependencies = new List<string>();

            var bundleNames = assetBundleManifest.GetAllDependencies(mainAssetBundleName);
            foreach (var bundleName in bundleNames)
            {
                assetBundleNameDependencies.AddRange(GetDependenciesBundleName(bundleName));
            }

            assetBundleNameDependencies.AddRange(bundleNames);

            return assetBundleNameDependencies.Distinct().ToArray();
        }


        /// <summary>
        /// マニフェスト読み込み
        /// </summary>
        protected abstract void LoadManifest(string url, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent);

        /// <summary>
        /// バンドルを読み込み
        /// </summary>
        protected abstract void LoadBundle(CachedAssetBundleData cachedAssetData, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent);

        /// <summary>
        /// ダウンロード済みのアセットバンドルをリストで保持
        /// </summary>
        protected List<CachedAssetBundleData> cachedAssetList = new List<CachedAssetBundleData>();
        
        /// <summary>
        /// アセットファイルを非同期的に読み込み
        /// </summary>
        public abstract void Load<T>
        (
            string assetBundleName,
            string assetName,
            bool isAutoUnload,
            Action<T> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent = null
        ) where T : UnityEngine.Object;

        /// <summary>
        /// アセットファイルを非同期的に読み込み
        /// </summary>
        public abstract void Load<T>
        (
            string assetBundleName,
            bool isAutoUnload,
            Action<T> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent = null
        ) where T : UnityEngine.Object;

        /// <summary>
        /// アセットファイルを非同期的に読み込み
        /// </summary>
        public abstract void LoadScene
        (
            string assetBundleName,
            string sceneName,
            UnityEngine.SceneManagement.LoadSceneMode sceneMode = LoadSceneMode.Additive,
            Action<Scene> completedEvent = null,
            Action<AssetBundleException> errorEvent = null
        );
    }
}
