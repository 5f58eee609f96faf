/*
 * Binds each serialized button to its ButtonType and forwards every click, as that type, to a
 * single callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Marine.Menu.SubMenu
{
    public class SubMenuView : MonoBehaviour
    {
        [Serializable]
        public class ButtonData
        {
            public Button button;
            public ButtonType type;
        }

        [SerializeField]
        private SubMenuView.ButtonData[] buttons;

        /// <summary>
        /// Each entry is copied into a loop-local variable so that every subscription reports its
        /// own button's type. The 0.5 passed to the click observable is the only timing value used
        /// here.
        /// </summary>
        public void SetObserver(Action<ButtonType> onClick)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                SubMenuView.ButtonData data = buttons[i];
                data.button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClick(data.type));
            }
        }
    }
}
