/*
 * Holds the consecutive sally popup's buttons and texts, and shows the current and needed stamina
 * and a numbered sprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally.Popup
{
    public class ConsecutivePopupView : MonoBehaviour
    {
        [SerializeField] private CommonButton closeButton = null;
        [SerializeField] private CommonButton sallyButton = null;

        [SerializeField] Text needStamina = null;
        [SerializeField] Text currentStamina = null;

        [SerializeField ]Image consecutiveNumber = null;
        [SerializeField] Sprite[] sp = null;

        public CommonButton CloseButton { get { return closeButton; } }
        public CommonButton SallyButton { get { return sallyButton; } }

        /// <summary>
        /// no indexes sp directly, so it must be between 0 and the array length minus one, or an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        public void SetConsecutiveCount(int no)
        {
            consecutiveNumber.sprite = sp[no];
        }

        public void SetStamina(int current, int need)
        {
            needStamina.text = string.Format("{0}", need);
            currentStamina.text = string.Format("{0}", current);
        }
    }
}
