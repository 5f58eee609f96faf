/*
 * Shows an old value as plain text next to a HighLowNumber that is first initialized with the old
 * value and then given the new one; 40 and 45 gives the text "40", and the widget receives 40 and
 * then 45.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Fleet
{
    /// <summary>
    /// 更新前と更新後を表すテキスト
    /// </summary>
    public class BeforeAfterNumber : MonoBehaviour
    {
        /// <summary> 更新前の数字テキスト </summary>
        [SerializeField]
        private Text beforeNumber;
        /// <summary> 更新後の数字テキスト </summary>
        [SerializeField]
        private HighLowNumber afterNumber;


        /// <summary>
        /// 数字をセット
        /// </summary>
        public void SetNumber(int beforeNo, int afterNo)
        {
            this.beforeNumber.text = string.Format("{0}", beforeNo);
            this.afterNumber.InitNumber(beforeNo);
            this.afterNumber.SetNumber(afterNo, HighLowNumber.BaseType.Paper);   
        }
    }

}
