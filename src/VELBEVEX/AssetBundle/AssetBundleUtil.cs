/*
 * Builds the base location of the asset bundles for the running platform from AssetBundleConfig.
 * The URL and the platform folder name are each computed on first read and cached in static
 * fields; a null result is not cached and is computed again next time. For each of the three load
 * types the URL ends in the resource version and the platform folder.
 */
using UnityEngine;
using UniRx;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// アセットバンドルを使用しているクラス群に関するユーティリティクラス
    /// </summary>
    public static class AssetBundleUtil
    {
        /// <summary>
        /// ビルドターゲットのベースURL
        /// </summary>
        private static string platformBaseUrl = null;
        /// <summary>
        /// Once a non-null URL is cached, a later change to ResourceServerAddress no longer affects
        /// it.
        /// </summary>
        public static string PlatformBaseUrl
        {
            get
            {
                string url = platformBaseUrl ?? GetAssetBundleUrl();
                platformBaseUrl = url;
                return url;
            }
        }

        /// <summary>
        /// アセットバンドルのあるフォルダ名
        /// </summary>
        private static string platformFolderForAssetBundles;
        public static string PlatformFolderForAssetBundles
        {
            get
            {
                string folderName = platformFolderForAssetBundles ?? GetPlatformFolderForAssetBundles(Application.platform);
                platformFolderForAssetBundles = folderName;
                return folderName;
            }
        }

        /// <summary>
        /// Read by GetAssetBundleUrl for Network loading; if still null at that point it is filled
        /// with the configured default address and keeps that value.
        /// </summary>
        private static string resourceServerAddress;
        public static string ResourceServerAddress
        {
            get { return resourceServerAddress; }
            set { resourceServerAddress = value; }
        }

        public static string ResourceVersion
        {
            get
            {
                return PluginManager.GetBundleVersion();
            }
        }

        /// <summary>
        /// アセットバンドルのあるURLを返す
        /// </summary>
        /// <returns></returns>
        private static string GetAssetBundleUrl()
        {
            // Stays null when the config asset is missing or LoadType matches none of the cases.
            string url = null;

            if (AssetBundleConfig.Instance != null)
            {
                switch (AssetBundleConfig.LoadType)
                {
                    case LoadType.Network:
                        resourceServerAddress = resourceServerAddress ?? AssetBundleConfig.DefaultServerAddress;
                        // No separator is added after the server address, so it must end with a
                        // slash: server "S/", folder "AB", version "3" on Android gives
                        // "S/AB/3/Android".
                        url = $"{resourceServerAddress}{AssetBundleConfig.AssetBundleFolderName}/{ResourceVersion}/{PlatformFolderForAssetBundles}";
                        break;

                    case LoadType.StreamingAssets:
                        url = $"{Application.streamingAssetsPath}/{AssetBundleConfig.AssetBundleFolderName}/{ResourceVersion}/{PlatformFolderForAssetBundles}";
                        break;

                    case LoadType.ResourcesLoad:
                        url = $"file://{Application.dataPath.Replace("Assets", AssetBundleConfig.AssetBundleFolderName)}/{ResourceVersion}/{PlatformFolderForAssetBundles}";
                        break;
                }
            }
            return url;
        }

        /// <summary>
        /// ビルドターゲットが対象とするアセットバンドルの置かれているフォルダの名前を返す
        /// </summary>
        public static string GetPlatformFolderForAssetBundles(RuntimePlatform platform)
        {
            // Platforms not listed, including the editor platforms, return null; interpolated into
            // the URL, a null becomes an empty segment.
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";

                case RuntimePlatform.IPhonePlayer:
                    return "iOS";

                case RuntimePlatform.WindowsPlayer:
                    return "Windows";

                case RuntimePlatform.OSXPlayer:
                    return "OSX";

                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";

                default:
                    return null;
            }
        }
    }
}
