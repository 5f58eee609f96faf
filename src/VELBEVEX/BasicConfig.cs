using UnityEngine;

namespace VELBEVEX
{
    /// <summary>
    /// Build settings asset loaded from a Resources folder under the name in ConfigName: debug and
    /// production switches, the build number shown on the title, the key for local save data and
    /// the GPU list that decides the device spec.
    /// </summary>
    public class BasicConfig : ScriptableObject
    {
        public const string ConfigName = "VELBEVEX.BasicConfig";

        private static BasicConfig instance = null;
        public static BasicConfig Instance
        {
            get
            {
                // Only a found asset is cached, so a missing asset is looked up again on each access.
                BasicConfig i = (null != instance) ? instance : Resources.Load<BasicConfig>(ConfigName);
                instance = i;

                return i;
            }
        }

        [SerializeField]
        private bool isDebugMode = false;
        /// <summary>デバッグ機能を有効にするか</summary>
        public bool IsDebugMode { get { return isDebugMode; } }

        [SerializeField]
        private bool isProduction = false;
        /// <summary>本番環境向けのビルドか</summary>
        public bool IsProduction { get { return isProduction; } }

        [SerializeField]
        private string buildVersion = string.Empty;
        /// <summary>ビルド番号(空なら表示しない)</summary>
        public string BuildVersion { get { return buildVersion; } }

        [SerializeField]
        private string encryptHashKey = string.Empty;
        /// <summary>セーブデータ暗号化のキー(先頭16文字を使う)</summary>
        public string EncryptHashKey { get { return encryptHashKey; } }

        [SerializeField]
        private GpuData[] androidGpuList = new GpuData[0];
        /// <summary>Android端末のGPUとスペックの対応表</summary>
        public GpuData[] AndroidGpuList { get { return androidGpuList; } }
    }
}
