/*
 * Exposes the serialized skill text slots that the skills presenter fills, with slot 0 meant for
 * the flagship skill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{


    /// <summary>
    /// 共通スキル一覧
    /// </summary>
    public class BasicSkillsView : MonoBehaviour
    {

        /// <summary>
        /// 各スキル表示場所
        /// ※必ず、０番目が旗艦技であることが好ましい
        /// </summary>
        [SerializeField]
        private Text[] skills;
        public Text[] Skills { get { return this.skills; } }
    }

}
