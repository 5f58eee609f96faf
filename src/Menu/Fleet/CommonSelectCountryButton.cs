using UnityEngine;

namespace Marine.Menu.Fleet
{
    /// <summary>
    /// 一覧に使うボタン
    /// </summary>
    public class CommonSelectCountryButton : CommonSelectButton
    {
        /// <summary>
        /// フォーカスを当てる
        /// </summary>
        /// <param name="bForcus">is Forcus</param>
        public override void SetFocus(bool bForcus)
        {
            // Focus tints the image white, and grey at half brightness when unfocused. The sprite
            // is never swapped and isFocus is not stored here.
            this.view.ButtonImage.color = bForcus ? Color.white : new Color(0.5f, 0.5f, 0.5f);
        }
    }
}
