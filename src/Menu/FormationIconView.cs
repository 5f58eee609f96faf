/*
 * Holds the parts of a formation choice icon. FormationIcon sets the name and sprite directly
 * through the exposed properties, and uses the methods here for the compatibility mark, the
 * background and the shadow.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Marine.Menu
{
    /// <summary>
    /// 陣形選択肢用アイコン
    /// </summary>
    public class FormationIconView : MonoBehaviour
    {
        [SerializeField]
        private Text formationName;
        [SerializeField]
        private Image formationIcon;
        [SerializeField]
        private Image compatibilityMark;
        [SerializeField]
        private Image bg;
        [SerializeField]
        private Sprite[] compatibilities;
        [SerializeField]
        private Sprite[] bgSprite;
        [SerializeField]
        private Shadow shadow;

        public Text FormationName { get { return formationName; } }

        public Image FormationIcon { get { return formationIcon; } }

        public Image CompatibilityMark { get { return compatibilityMark; } }

        /// <summary>
        /// 相性アイコンで相性を設定する
        /// </summary>
        public void SetCompatibility(int no = 0)
        {
            // 0 hides the mark. Any other value indexes compatibilities directly, so element 0 of
            // that array is never shown.
            if (no == 0)
            {
                compatibilityMark.enabled = false;
            }
            else
            {
                compatibilityMark.enabled = true;
                compatibilityMark.sprite = compatibilities[no];
            }
        }

        /// <summary>
        /// 背景を設定。ボタン化されているかに対しての見た目を設定する
        /// </summary>
        public void setView(bool buttonMode)
        {
            // bgSprite element 1 is the button look, and element 0 is the plain look.
            bg.sprite = buttonMode ? bgSprite[1] : bgSprite[0];
        }

        public void SetShadow(bool b)
        {
            // The shadow reference is optional; when it is absent, the call does nothing.
            if (null != shadow)
            {
                shadow.enabled = b;
            }
        }
    }
}
