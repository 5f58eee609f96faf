using System;
using System.Collections.Generic;
using System.Linq;

namespace VELBEVEX.AssetBundle
{
    /// <summary>
    /// One requested asset bundle with the bundles it depends on, the callbacks waiting for it and a
    /// count of the requests that still use it.
    /// </summary>
    public class CachedAssetBundleData
    {
        private readonly CachedAssetBundleData[] dependencies;
        private readonly List<Action<UnityEngine.AssetBundle>> completedEvents = new List<Action<UnityEngine.AssetBundle>>();
        private readonly List<Action<AssetBundleException>> errorEvents = new List<Action<AssetBundleException>>();
        private UnityEngine.AssetBundle assetBundle;
        private int referenceCount;

        public CachedAssetBundleData
        (
            string assetBundleName,
            CachedAssetBundleData[] dependencies,
            Action<UnityEngine.AssetBundle> completedEvent,
            Action<AssetBundleException> errorEvent,
            RetryHandlingDelegate retryHandlingEvent
        )
        {
            AssetBundleName = assetBundleName;
            this.dependencies = dependencies ?? new CachedAssetBundleData[0];
            RetryHandlingEvent = retryHandlingEvent;
            Register(completedEvent, errorEvent);
        }

        public string AssetBundleName { get; private set; }

        /// <summary>
        /// 独自の例外ハンドリング (null なら AssetLoader.RetryHandlingEvent)
        /// </summary>
        public RetryHandlingDelegate RetryHandlingEvent { get; private set; }

        public bool IsLoadCompleted { get; private set; }

        /// <summary>
        /// このバンドル単体の読み込み進捗 (0..1)
        /// </summary>
        public float Progress { get; set; }

        /// <summary>
        /// Progress of this bundle and its dependencies together, each counting equally; a loaded
        /// bundle counts as 1.
        /// </summary>
        public float TotalProgress
        {
            get
            {
                float own = IsLoadCompleted ? 1f : Progress;
                return (own + dependencies.Sum(d => d.TotalProgress)) / (1 + dependencies.Length);
            }
        }

        /// <summary>
        /// Adds one more user of this bundle. A bundle that is already loaded answers at once.
        /// </summary>
        public void Register(Action<UnityEngine.AssetBundle> completedEvent, Action<AssetBundleException> errorEvent)
        {
            ++referenceCount;
            if (IsLoadCompleted)
            {
                if (completedEvent != null)
                {
                    completedEvent(assetBundle);
                }
                return;
            }
            if (completedEvent != null)
            {
                completedEvents.Add(completedEvent);
            }
            if (errorEvent != null)
            {
                errorEvents.Add(errorEvent);
            }
        }

        public void LoadCompleted(UnityEngine.AssetBundle bundle)
        {
            assetBundle = bundle;
            Progress = 1f;
            IsLoadCompleted = true;

            // Copied first: a callback may register again or release this entry.
            var events = completedEvents.ToArray();
            completedEvents.Clear();
            errorEvents.Clear();
            foreach (var completedEvent in events)
            {
                completedEvent(assetBundle);
            }
        }

        public void Error(AssetBundleException exception)
        {
            var events = errorEvents.ToArray();
            completedEvents.Clear();
            errorEvents.Clear();
            foreach (var errorEvent in events)
            {
                errorEvent(exception);
            }
        }

        /// <summary>
        /// Drops one user. When none is left (or when forced) the bundle is unloaded and its
        /// dependencies are released too; the entries that can leave the cache are returned.
        /// </summary>
        public IEnumerable<CachedAssetBundleData> Release(bool isForce)
        {
            var released = new List<CachedAssetBundleData>();
            if (referenceCount > 0)
            {
                --referenceCount;
            }
            if (isForce || referenceCount == 0)
            {
                if (assetBundle != null)
                {
                    assetBundle.Unload(isForce);
                    assetBundle = null;
                }
                released.Add(this);
                if (!isForce)
                {
                    foreach (var dependency in dependencies)
                    {
                        released.AddRange(dependency.Release(false));
                    }
                }
            }
            return released;
        }
    }
}
