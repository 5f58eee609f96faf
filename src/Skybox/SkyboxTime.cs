namespace Marine.Skybox
{
    public enum SkyboxTime
    {
        /// <summary>
        /// Starts at 1, so 0 names no time of day.
        /// </summary>
        Morning = 1, // 朝
        Daytime,    // 日中
        Evening,    // 夕方
        Night,      // 夜
    }
}
