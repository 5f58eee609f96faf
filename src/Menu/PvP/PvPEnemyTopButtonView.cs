/*
 * Holds the Text and Image references of one opponent entry and turns raw values into display
 * text. PvPEnemyTopButton writes through these setters and exposed properties. A rank of 0 counts
 * as having no ranking and shows a localized empty text instead of a number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.PvP
{
    public class PvPEnemyTopButtonView : MonoBehaviour
    {
        [SerializeField]
        private Text accountName = null;
        [SerializeField]
        private Text totalCapability = null;
        [SerializeField]
        private Text ranking = null;
   
        [SerializeField]
        private Text point;
        [SerializeField]
        private Image gradeIcon;

        [SerializeField]
        private RectTransform iconBase = null;

        [SerializeField]
        private GameObject onImage;
        [SerializeField]
        private GameObject offImage;

        [SerializeField]
        private Image acctounIcon;

        public Text AccountName
        {
            get { return accountName; }
        }

        public RectTransform IconBase
        {
            get { return iconBase; }
        }

        public Image AcctounIcon
        {
            get { return acctounIcon; }
        }

        public void SetTotalCapability(int no)
        {
            totalCapability.text = string.Format("{0}", no);
        }

        public void SetPoint(int point)
        {
            this.point.text = string.Format("{0}", point);
        }

        public void SetGradeIcon(Sprite sp)
        {
            gradeIcon.sprite = sp;
        }

        public void SetRank(int no)
        {
            // A rank of 0 shows the EmptyRanking text. Any other value is followed by the
            // localized Unit suffix with no space, so 5 becomes "5" plus that suffix.
            if (no == 0)
            {
                ranking.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.EmptyRanking);
            }
            else
            {
                ranking.text = string.Format("{0}{1}", no, VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.PvP.Unit));
            }
        }

        public void SetButtonMode(bool isOpen)
        {
            // Exactly one of onImage and offImage is active after this call, chosen by isOpen.
            onImage.SetActive(isOpen);
            offImage.SetActive(!isOpen);
        }
    }
}
