using UnityEngine;

namespace LH.UrlScheme
{
    /// <summary>
    /// Keeps the URL the app was opened with (a deep link such as an invite link) until it has
    /// been handled.
    /// </summary>
    public static class UrlSchemeManager
    {
        private static string url = null;
        private static bool isCleared = false;

        /// <summary>
        /// 起動時のURL (なければ空)
        /// </summary>
        public static string GetURL()
        {
            if (url == null && !isCleared)
            {
                url = Application.absoluteURL;
            }
            return url;
        }

        /// <summary>
        /// 処理済みにする. The same launch URL is not returned again.
        /// </summary>
        public static void ClearURL()
        {
            url = null;
            isCleared = true;
        }
    }
}
