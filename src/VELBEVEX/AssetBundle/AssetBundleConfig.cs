/*
 * Holds the asset bundle settings as a ScriptableObject asset and exposes each serialized value
 * through a static property. Every static accessor goes through Instance, which loads the asset
 * from a Resources folder by ConfigName on first use and keeps it for later calls, so that asset
 * must exist before any setting is read.
 */
using VELBEVEX.Text;
using UnityEngine;


namespace VELBEVEX.AssetBundle
{
    public class AssetBundleConfig : ScriptableObject
    {
        public const string ConfigName = "VELBEVEX.AssetBundle.Config";

        private static AssetBundleConfig instance = null;
        /// <summary>
        /// Resources.Load returns null when no asset matches ConfigName; that null is stored, so
        /// the next read tries the load again. The static properties below dereference the result
        /// directly and throw if the asset is absent.
        /// </summary>
        public static AssetBundleConfig Instance
        {
            get
            {
                AssetBundleConfig i = (null != instance) ? instance : Resources.Load<AssetBundleConfig>(ConfigName);
                instance = i;

                return i;
            }
        }

        [SerializeField]
        private LoadType loadType = default;
        public static LoadType LoadType
        {
            get { return Instance.loadType; }
        }

        [SerializeField]
        private string assetBundleFolderName = default;
        public static string AssetBundleFolderName
        {
            get { return Instance.assetBundleFolderName; }
        }

        [SerializeField]
        private string extensionName = default;

        [SerializeField]
        private string defaultServerAddress = default;
        public static string DefaultServerAddress
        {
            get { return Instance.defaultServerAddress; }
        }

        [SerializeField]
        private float timeOutSeconds = default;
        public static float TimeOutSeconds
        {
            get { return Instance.timeOutSeconds; }
        }

        /// <summary>
        /// ハッシュのファイル名付ける
        /// </summary>
        [SerializeField]
        private bool isAppendHashName = false;
        public static bool IsAppendHashName
        {
            get
            {
                return Instance.isAppendHashName;
            }
        }
    }
}
