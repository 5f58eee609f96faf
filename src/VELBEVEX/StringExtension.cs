namespace VELBEVEX
{
    public static class StringExtension
    {
        /// <summary>
        /// Joins two URL parts with exactly one '/', e.g. "http://host/ab/" and "/Android" give
        /// "http://host/ab/Android".
        /// </summary>
        public static string UrlCombine(this string url, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return url;
            }
            if (string.IsNullOrEmpty(url))
            {
                return path;
            }
            return string.Format("{0}/{1}", url.TrimEnd('/'), path.TrimStart('/'));
        }
    }
}
