/*
 * Holds the friend screen's scroll list and its OK and NG buttons and exposes them read-only to
 * presenters. SetEmpty toggles the empty-list message and does nothing when no text object is
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Friend
{
    public class FriendView : MonoBehaviour
    {
        public ScrollRect Scroll
        {
            get { return this.scroll; }
        }
        public CommonButton OKButton
        {
            get { return this.okButton; }
        }
        public CommonButton NGButton
        {
            get { return this.ngButton; }
        }

        [SerializeField]
        private ScrollRect scroll;
        [SerializeField]
        private CommonButton okButton;
        [SerializeField]
        private CommonButton ngButton;
        [SerializeField]
        private Text emptyText;

        public void SetEmpty(bool bEmpty)
        {
            if (emptyText != null)
                emptyText.gameObject.SetActive(bEmpty);
        }
    }
}
