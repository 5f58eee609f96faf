using UnityEngine;
using UnityEngine.UI;
using VELBEVEX;
using VELBEVEX.Text;

namespace Marine.Menu.Home.Port.Expedition
{
    /// <summary>
    /// 遠征の報酬アイコンの表示制御用クラス
    /// </summary>
    public class ExpeditionRewardIconController : ItemIcon
    {
    }
}
