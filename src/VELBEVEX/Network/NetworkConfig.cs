using System;
using System.Linq;
using UnityEngine;

namespace VELBEVEX.Network
{
    public class NetworkConfig : ScriptableObject
    {
        public const string ConfigName = "VELBEVEX.Network.Config";

        [SerializeField]
        bool isConnectServer = true;
        public bool IsConnectServer { get { return this.isConnectServer; } }

        [SerializeField]
        NetworkType networkType;
        public NetworkType Type { get { return this.networkType; } }

        [Serializable]
        public class NetworkTypeSettings
        {
            [SerializeField]
            NetworkType networkType;
            public NetworkType NetworkType { get { return this.networkType; } }

            [SerializeField]
            ProtocolType protocolType;
            public ProtocolType ProtocolType { get { return this.protocolType; } }

            [SerializeField]
            string hostName;
            public string HostName { get { return this.hostName; } }

            [SerializeField]
            string initialSharedKey;
            public string InitialSharedKey { get { return this.initialSharedKey; } }
        }

        [SerializeField]
        NetworkTypeSettings[] settingList;

        public ProtocolType ProtocolType { get { return this.CurrentNetworkSettings.ProtocolType; } }

        public string HostName { get { return this.CurrentNetworkSettings.HostName; } }

        //アプリ毎に異なる初期暗号化キー
        public string InitialSharedKey { get { return this.CurrentNetworkSettings.InitialSharedKey; } }

        [SerializeField]
        float timeoutSeconds;

        //タイムアウト時間の設定。この時間が経過するとエラー扱いになる。
        public float TimeoutSeconds { get { return this.timeoutSeconds; } }

        [SerializeField]
        int retryCount;

        //リトライ回数の設定。
        public int RetryCount { get { return retryCount; } }

        //プラットフォームの設定
        public int Platform 
        {
            get
            {
                // Returns the integer code of PlatformType.Android; an enum's hash code is its
                // underlying value.
                PlatformType platform = PlatformType.Unknown;            
                platform = PlatformType.Android;
                
                return platform.GetHashCode();
            }
        }

        //デバイスの機種名
        public string Device { get { return SystemInfo.deviceModel.Split('.')[0].Replace(" ", ""); } }

        NetworkTypeSettings currentSettingList;

        public NetworkTypeSettings CurrentNetworkSettings 
        {
            get
            {
                // Caches the first entry whose NetworkType matches. If none matches, the result is
                // null and the search runs again on the next read.
                if (this.currentSettingList == null)
                    this.currentSettingList = this.settingList.FirstOrDefault(t => t.NetworkType == this.networkType);
                return this.currentSettingList;
            }
        }
        
        //APIサーバーの初期URLの作成
        public string InitialApiUrl { get { return string.Format("{0}://{1}/", this.ProtocolType.ToString(), this.HostName); } }

        public void Initialize()
        {
            // Dropping the cache makes the next read of CurrentNetworkSettings search the list
            // again, so a changed networkType takes effect.
            this.currentSettingList = null;
        }
    }
}
