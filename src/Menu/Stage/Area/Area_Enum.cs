using UnityEngine;

namespace Marine.Menu.Stage.Area
{
    /// <summary>
    /// エリアステータス状態
    /// </summary>
    public enum AreaState
    {
        NotCleared = 1,     // 未クリア
        Cleared,            // クリア済
        Completed,          // 全館クリア済
    }

    /// <summary>
    /// ステージ時刻設定用種別
    /// </summary>
    public enum StageTimeType
    {
        /// <summary>
        /// None is 0 and means no time is set.
        /// </summary>
        None = 0,
        Morning,  // 朝
        Noon,     // 昼
        Afternoon, // 夕方
        Night, // 夜
    }

    /// <summary>
    /// ステージ気候設定用種別
    /// </summary>
    public enum StageWeatherType
    {
        /// <summary>
        /// None is 0 and means no weather is set.
        /// </summary>
        None = 0,
        Sunny,  // 晴天
        Cloudy,     // 曇り 
        Rain, // 雨
        Snow, // 雪
    }

    public delegate void StageLoadDelegate();
}
