/*
 * Collects asset bundle log lines in one lazily created LHDebug instance shared by all calls.
 * Every write goes through the Debug property, which creates the instance on demand, while Output
 * only reads it, and Clear discards it so the next write starts a fresh log.
 */
namespace VELBEVEX.AssetBundle
{
    public static class AssetBundleLog
    {
        private static LHDebug debug = null;
        public static LHDebug Debug
        {
            get
            {
                LHDebug d = debug ?? new LHDebug(typeof(AssetBundleLog).ToString(), true);
                debug = d;
                return d;
            }
        }

        /// <summary>
        /// Does not create the logger: before the first write, or after Clear, it returns an empty
        /// string.
        /// </summary>
        public static string Output
        {
            get
            {
                return (debug != null)
                    ? debug.Output : string.Empty;
            }
        }

        public static void Add(object log)
        {
            Debug.AddLog(log.ToString());
        }

        /// <summary>
        /// Picks one of four lines: with assetName null only the bundle is named, and
        /// isAlreadyLoaded switches the wording from loaded to cached, e.g. ("ui/title", "Logo",
        /// true) logs "Load Cached: ui/title - Logo".
        /// </summary>
        public static void Succeeded(string assetBundleName, string assetName = null, bool isAlreadyLoaded = false)
        {
            if (assetName == null)
            {
                if (!isAlreadyLoaded)
                {
                    Format("Load Succeeded: {0}", assetBundleName);
                }
                else
                {
                    Format("Load cached: {0}", assetBundleName);
                }
            }
            else
            {
                if (!isAlreadyLoaded)
                {
                    Format("Load Succeeded: {0} - {1}", assetBundleName, assetName);
                }
                else
                {
                    Format("Load Cached: {0} - {1}", assetBundleName, assetName);
                }
            }
        }

        /// <summary>
        /// Builds the text and hands it to the object overload for colouring, e.g. ("Timeout",
        /// "ui/title") becomes "Timeout: ui/title".
        /// </summary>
        public static void Error(string error, string assetBundleName, string assetName = null)
        {
            if (assetName == null)
            {
                Error(string.Format("{0}: {1}", error, assetBundleName));
            }
            else
            {
                Error(string.Format("{0}: {1} - {2}", error, assetBundleName, assetName));
            }
        }

        public static void Format(string format, params object[] logs)
        {
            Debug.AddLog(string.Format(format, logs));
        }

        public static void AddLine()
        {
            Debug.AddLine();
        }

        public static void LogKey(string key, object log)
        {
            Debug.AddKey(key, log);
        }

        /// <summary>
        /// Wraps the text in a Unity rich-text colour tag so it shows red wherever the log output
        /// is rendered with rich text.
        /// </summary>
        public static void Error(object log)
        {
            Debug.AddLog(string.Format("<color=red>{0}</color>", log.ToString()));
        }

        public static void Clear()
        {
            debug = null;
        }
    }
}
