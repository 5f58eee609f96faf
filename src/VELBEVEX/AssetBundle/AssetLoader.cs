/*
 * Static entry point for loading, downloading and unloading asset bundles, assets and scenes.
 * Every call is forwarded to one AssetLoaderBase chosen from the configured LoadType on first use
 * and kept until Release, and the callback-based loads are wrapped as UniRx observables.
 * Completion and download progress are followed by polling the loader's per-frame update stream.
 * RetryHandling decides whether a failure goes to a per-call handler, the global
 * RetryHandlingEvent or straight to the error action.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using UniRx.Triggers;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// アセットバンドルの読み込みを司るクラス（MonoBehaviourを継承しない）
    /// </summary>
    public class AssetLoader
    {
        /// <summary>
        /// Fallback retry handler used by RetryHandling when a call passes no handler of its own.
        /// </summary>
        public static event RetryHandlingDelegate RetryHandlingEvent;

        private static AssetLoaderBase loader = null;

        public static string[] Variants { get; set; }

        public static bool IsLoading
        {
            get
            {
                return Loader.IsLoading;
            }
        }

        public static AssetBundleException Exception
        {
            get
            {
                return Loader.Exception;
            }
        }

        /// <summary>
        /// Created from the LoadType read at that moment; if LoadType matches no case the field
        /// stays null and creation is tried again on the next access. After Release the next access
        /// builds a new loader from the current config.
        /// </summary>
        private static AssetLoaderBase Loader
        {
            get
            {
                if (loader == null)
                {
                    switch (AssetBundleConfig.LoadType)
                    {
                        case LoadType.Network:
                            loader = AssetLoaderFromUnityWebRequest.CreateInstance();
                            break;

                        case LoadType.StreamingAssets:
                            loader = AssetLoaderFromStreamingAssets.CreateInstance();
                            break;

                        case LoadType.ResourcesLoad:
                            loader = AssetLoaderFromResources.CreateInstance();
                            break;
                    }
                }

                return loader;
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="completedEvent"></param>
        /// <param name="errorEvent"></param>
        public static void Initialize(Action completedEvent, Action<AssetBundleException> errorEvent)
        {
            Loader.Initialize(completedEvent, errorEvent);
        }

        /// <summary>
        /// ローディング完了時の挙動
        /// </summary>
        public static IObservable<Unit> LoadCompletedAsObservable
        {
            // Polls the loader every frame and emits a single Unit on the first update where no
            // load is in progress, then completes; if nothing is loading when subscribed, it fires
            // on the next update.
            get
            {
                return Loader.UpdateAsObservable()
                    .Where(_ => !IsLoading)
                    .Take(1);
            }
        }

        /// <summary>
        /// アセットバンドルを読み込む
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assetBundleName"></param>
        /// <param name="assetName"></param>
        /// <param name="retryHandlingEvent">独自の例外ハンドリング</param>
        public static IObservable<T> LoadAsObservable<T>(string assetBundleName, string assetName, bool isAutoUnload = true, RetryHandlingDelegate retryHandlingEvent = null) where T : UnityEngine.Object
        {
            // Each subscription starts its own Load call; the result is emitted once followed by
            // completion, and a load error ends the stream with OnError. The returned disposable
            // is empty, so unsubscribing does not stop a load already started.
            return Observable.Create<T>(observer =>
            {
                Loader.Load<T>(assetBundleName, assetName, isAutoUnload, obj =>
                {
                    observer.OnNext(obj);
                    observer.OnCompleted();
                }, ex =>
                {
                    observer.OnError(ex);
                }, retryHandlingEvent);
                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        /// アセットバンドルを読み込む
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assetBundleName"></param>
        /// <param name="retryHandlingEvent">独自の例外ハンドリング</param>
        public static IObservable<T> LoadAsObservable<T>(string assetBundleName, bool isAutoUnload = true, RetryHandlingDelegate retryHandlingEvent = null) where T : UnityEngine.Object
        {
            // Same wrapping as the overload above, for loading by bundle name without an asset
            // name.
            return Observable.Create<T>(observer =>
            {
                Loader.Load<T>(assetBundleName, isAutoUnload, obj =>
                {
                    observer.OnNext(obj);
                    observer.OnCompleted();
                }, ex =>
                {
                    observer.OnError(ex);
                }, retryHandlingEvent);
                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        /// シーンを読み込む
        /// </summary>
        /// <param name="assetBundleName">シーンのアセットバンドル名</param>
        /// <param name="sceneMode"></param>
        public static IObservable<Unit> LoadSceneAsObservable(string assetBundleName, LoadSceneMode sceneMode = LoadSceneMode.Additive)
        {
            return Observable.Create<Unit>(observer =>
            {
                // The scene name is the text after the last slash, e.g. "Scenes/Examples/Mvrp"
                // gives "Mvrp"; with no slash LastIndexOf returns -1 and the whole name is used.
                string sceneName = assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
                Loader.LoadScene(assetBundleName, sceneName, sceneMode, _ =>
                {
                    observer.OnNext(Unit.Default);
                    observer.OnCompleted();
                }, ex =>
                {
                    observer.OnError(ex);
                });
                return Disposable.Create(() => { });
            });
        }

        public static IObservable<float> DownloadAsObservable(string assetBundleName, RetryHandlingDelegate retryHandlingEvent = null)
        {
            return Observable.Create<float>(observer =>
            {
                // Progress is sampled every frame only while the loader has no exception and the
                // bundle itself, not counting dependencies, is not yet downloaded; the final 1
                // comes from the completion callback, not from this polling.
                Loader.UpdateAsObservable()
                .TakeWhile(_ => Loader.Exception == null && !Loader.IsAlreadyDownloaded(assetBundleName, false))
                .Subscribe(_ =>
                {
                    observer.OnNext(Loader.DownloadProgress(assetBundleName));
                });

                Loader.Download(assetBundleName, () =>
                {
                    observer.OnNext(1f);
                    observer.OnCompleted();

                }, ex =>
                {
                    observer.OnError(ex);
                }, retryHandlingEvent);

                return Disposable.Create(() => { });
            });
        }

        /// <summary>
        /// シーンを読み込む
        /// </summary>
        /// <param name="assetBundleName">シーンのアセットバンドル名</param>
        /// <param name="sceneMode"></param>
        public static void LoadScene(string assetBundleName, LoadSceneMode sceneMode = LoadSceneMode.Additive, Action<Scene> completedEvent = null, Action<AssetBundleException> errorEvent = null)
        {
            // Same name derivation as LoadSceneAsObservable; both callbacks are optional and
            // passed through unchanged.
            string sceneName = assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
            Loader.LoadScene(assetBundleName, sceneName, sceneMode, completedEvent, errorEvent);
        }

        /// <summary>
        /// シーンを開放する
        /// </summary>
        /// <param name="assetBundleName">シーンのアセットバンドル名</param>
        /// <param name="isUnloadScene"></param>
        /// <param name="completedEvent"></param>
        public static void UnloadScene(string assetBundleName, bool isUnloadScene = true, Action completedEvent = null)
        {
            // The scene name is derived the same way, so the bundle path used for loading must be
            // passed again here.
            string sceneName = assetBundleName.Substring(assetBundleName.LastIndexOf('/') + 1);
            Loader.UnloadScene(assetBundleName, sceneName, isUnloadScene, completedEvent);
        }

        /// <summary>
        /// アセットを開放する
        /// </summary>
        /// <param name="assetBundleName"></param>
        public static void UnloadAsset(string assetBundleName)
        {
            Loader.UnloadMain(assetBundleName);
        }

        /// <summary>
        /// 経過割合
        /// </summary>
        public static float DownloadProgress(string assetBundleName)
        {
            return Loader.DownloadProgress(assetBundleName);
        }

        /// <summary>
        /// アセットバンドルがDLされているか
        /// </summary>
        /// <param name="assetBundleName"></param>
        /// <returns></returns>
        public static bool IsAlreadyDownloaded(string assetBundleName, bool isDependencies = true)
        {
            // isDependencies defaults to true here, while the polling in DownloadAsObservable
            // passes false.
            return Loader.IsAlreadyDownloaded(assetBundleName, isDependencies);
        }

        /// <summary>
        /// プレイヤーにエラーをわかりやすく提示する
        /// Resourcesでのアセット読み込み失敗
        /// Timeout                 - サーバーからのダウンロードがタイムアウトしました
        /// NotFound                - サーバーからのダウンロードに失敗しました
        /// NotConnetion            - サーバーへの接続に失敗しました
        /// FileFormatException     - アセットバンドルのフォーマットが正しくありません
        /// ArgumentNull / Null    - アセットを読み込めませんでした
        /// </summary>
        public static void RetryHandling(AssetBundleException exception, Action retryEvent, Action errorEvent, Action ignoreEvent, RetryHandlingDelegate customRetryHandlingEvent)
        {
            // A handler passed with the call takes priority over the global event.
            var retryHandlingEvent = customRetryHandlingEvent ?? RetryHandlingEvent;
            // Without a retry action there is nothing to offer, so the error action runs directly
            // and no handler is consulted.
            if (retryEvent != null)
            {
                retryHandlingEvent(exception, retryEvent, errorEvent, ignoreEvent);
            }
            else
            {
                errorEvent();
            }
        }

        /// <summary>
        /// Loaderを削除する
        /// </summary>
        public static void Release()
        {
            // Lets the loader clean up, then drops it so the next call creates a fresh one for the
            // current LoadType.
            if (null != loader)
            {
                loader.Release();
                loader = null;
            }
        }

        /// <summary>
        /// バリアントを切り替える
        /// </summary>
        /// <param name="variant"></param>
        public static void SetVariant(string variant)
        {
        }
    }
}
