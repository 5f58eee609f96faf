/*
 * Serves the loader calls straight from the Resources folder, so no manifest is read and no bundle
 * is downloaded. The component is a lazily created singleton that survives scene changes;
 * Initialize and Download report success at once, progress is always full, and nothing counts as
 * downloaded. Load turns the bundle and asset names into a Resources path and loads it
 * asynchronously, tracking open requests in a static counter that IsLoading reads. When a path
 * yields nothing, LoadResources retries with suffixes from AssetLoader.Variants before reporting a
 * Null error.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;
using System;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// Resourcesからアセットを非同期に読み込む
    /// </summary>
    public class AssetLoaderFromResources : AssetLoaderBase
    {
        /// <summary>
        /// Lets CreateInstance reuse one component; Release clears it so the next call builds a new
        /// one.
        /// </summary>
        private static AssetLoaderFromResources instance = null;

        /// <summary>
        /// Static count of LoadResources requests that have not completed yet.
        /// </summary>
        private static int loadingCount = 0;

        public override bool IsLoading { get { return 0 < loadingCount; } }


        public static AssetLoaderFromResources CreateInstance()
        {
            if (null == instance)
            {
                var gameObject = new GameObject(typeof(AssetLoaderFromResources).ToString());
                instance = gameObject.AddComponent<AssetLoaderFromResources>();

                // Keeps the component's GameObject across scene loads, so the Update streams that
                // finish pending loads keep running.
                DontDestroyOnLoad(instance);
            }

            return instance;
        }

        public override void Initialize(Action completedEvent, Action<AssetBundleException> errorEvent)
        {
            completedEvent();
        }

        public override void Load<T>(string assetBundleName, string assetName, bool isAutoUnload, Action<T> completedEvent, Action<AssetBundleException> errorEvent, RetryHandlingDelegate retryHandlingEvent)
        {
            // The two names form one Resources path, e.g. chara and face give chara/face;
            // isAutoUnload and the retry handler play no part here.
            LoadResources<T>(string.Format("{0}/{1}", assetBundleName, assetName), completedEvent, errorEvent);
        }

        public override void Load<T>(string assetBundleName, bool isAutoUnload, Action<T> completedEvent, Action<AssetBundleException> errorEvent, RetryHandlingDelegate retryHandlingEvent)
        {
            // The bundle name serves as the whole Resources path.
            LoadResources<T>(assetBundleName, completedEvent, errorEvent);
        }

        public override void LoadScene(string assetBundleName, string sceneName, LoadSceneMode sceneMode = LoadSceneMode.Additive, Action<Scene> completedEvent = null, Action<AssetBundleException> errorEvent = null)
        {
            // The scene is loaded by name through SceneManager alone, so assetBundleName is not
            // used.
            var operation = SceneManager.LoadSceneAsync(sceneName, sceneMode);
            this.UpdateAsObservable().Where(_ => operation.isDone).Take(1).Subscribe(_ =>
            {
                if (null != completedEvent)
                {
                    completedEvent(SceneManager.GetSceneByName(sceneName));
                }
            });
        }

        /// <summary>
        /// Same flow as the base class, but with no bundle to release only the scene is unloaded
        /// before completedEvent.
        /// </summary>
        public override void UnloadScene(string assetBundleName, string sceneName, bool isUnloadScene, Action completedEvent)
        {
            if (isUnloadScene)
            {
                SceneManager.UnloadSceneAsync(sceneName).AsAsyncOperationObservable().First(o => o.isDone).Subscribe(
                    _ =>
                        {
                            if (null != completedEvent)
                            {
                                completedEvent();
                            }
                        });
            }
            else if (null != completedEvent)
            {
                completedEvent();
            }
        }

        public override void Download(string assetBundleName, Action completedEvent, Action<AssetBundleException> errorEvent = null, RetryHandlingDelegate retryHandlingEvent = null)
        {
            completedEvent();
        }

        public override float DownloadProgress(string assetBundleName)
        {
            return 1f;
        }


        public override bool IsAlreadyDownloaded(string assetBundleName, bool isDependencies = false)
        {
            return false;
        }

        /// <summary>
        /// マネージャを破壊する前には必ずリリースする
        /// </summary>
        public override void Release()
        {
            // The base Release is not run; only the singleton reference and its GameObject are
            // dropped.
            instance = null;
            Destroy(gameObject);
        }

        protected override void LoadManifest(string url, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {

        }

        protected override void LoadBundle(CachedAssetBundleData cachedAssetData, Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {

        }

        private void LoadResources<T>(string resourcePath, Action<T> completedEvent, Action<AssetBundleException> errorEvent, int variantIndex = 0) where T : UnityEngine.Object
        {
            ++loadingCount;
            var loadRequest = Resources.LoadAsync<T>(resourcePath);
            // The result is cast to T, so an asset of another type counts as missing and goes down
            // the variant path.
            this.UpdateAsObservable().First(_ => loadRequest.isDone).Select(_ => loadRequest.asset as T).Subscribe(
                res =>
                    {
                        // The counter drops before any retry below raises it again in the same
                        // callback, so IsLoading does not read zero between attempts.
                        --loadingCount;

                        if (null != res)
                        {
                            completedEvent(res);

                            AssetBundleLog.Succeeded(resourcePath);
                        }
                        else
                        {
                            // Each retry moves a .variant suffix one segment to the right: for
                            // chara/face and a variant v the tries are chara.v/face, then
                            // chara/face.v, then the bare chara/face again with the next variant;
                            // once variantIndex passes the last variant the Null error below is
                            // reported.
                            if (AssetLoader.Variants != null && variantIndex < AssetLoader.Variants.Length)
                            {
                                var pathArray = resourcePath.Split('/');
                                for (int i = 0; i < pathArray.Length; i++)
                                {
                                    // A segment that already carries a suffix has it stripped, so
                                    // at most one segment holds a variant at a time.
                                    int foundIndex = pathArray[i].IndexOf('.');
                                    if (0 <= foundIndex)
                                    {
                                        pathArray[i] = pathArray[i].Substring(0, foundIndex);
                                    }
                                    else
                                    {
                                        var isExist = false;
                                        // The suffix goes on the first undotted segment with no
                                        // dotted segment after it, which is the one right after
                                        // the segment just stripped.
                                        for (int j = i + 1; j < pathArray.Length; j++)
                                        {
                                            if (0 <= pathArray[j].IndexOf('.'))
                                            {
                                                isExist = true;
                                                break;
                                            }
                                        }

                                        if (!isExist)
                                        {
                                            pathArray[i] += string.Format(".{0}", AssetLoader.Variants[variantIndex]);
                                            break;
                                        }
                                    }
                                }
                                var variantResourcePath = string.Join("/", pathArray);

                                // A dot means a suffixed path was built, so the same variant is
                                // tried; no dot means the suffix has run past the last segment and
                                // the next variant starts.
                                if (0 <= variantResourcePath.IndexOf('.'))
                                {
                                    // バリエーション付きのパスで再度読み込みを実行する
                                    LoadResources(variantResourcePath, completedEvent, errorEvent, variantIndex);
                                }
                                else
                                {
                                    // 次のバリエーションで再度読み込みを実行する
                                    LoadResources(variantResourcePath, completedEvent, errorEvent, variantIndex + 1);
                                }
                            }
                            else
                            {
                                errorEvent(new AssetBundleException(ErrorType.Null));

                                AssetBundleLog.Error("Null", resourcePath);
                            }
                        }
                    });
        }
    }
}
