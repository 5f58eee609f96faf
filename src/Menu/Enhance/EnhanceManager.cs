using UnityEngine;

namespace Marine.Menu.Enhance
{
    /// <summary>
    /// 強化メニューのマネージャー（予定）
    /// </summary>
    public class EnhanceManager
    {
    }
}
