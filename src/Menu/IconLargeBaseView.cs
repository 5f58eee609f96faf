/*
 * Holds the serialized UI parts of a large icon and gives setters that write straight into them:
 * portrait, flag, name, type, belong label, rarity stars, background, frame and lock. The detail
 * and lock buttons are exposed so controllers can subscribe to them, and subclasses may override
 * SetMine.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class IconLargeBaseView : MonoBehaviour
    {
        [SerializeField]
        private Image icon;

        [SerializeField]
        private Image nationFlag;

        [SerializeField]
        private Rarity rarity;

        [SerializeField]
        private Image lockIcon;

        [SerializeField]
        private Sprite lockOn;

        [SerializeField]
        private Sprite lockOff;

        [SerializeField]
        private Text typeName;

        [SerializeField]
        private Text iconName;

        [SerializeField]
        private Text belongName;

        [SerializeField]
        private Image backGround;

        [SerializeField]
        private Image frame;

        [SerializeField]
        private Button detailButton;

        [SerializeField]
        private Button lockButton;

        [SerializeField]
        private GameObject lockArea;

        [SerializeField]
        private GameObject belongArea;

        public Button DetailButton { get { return detailButton; } }

        public Button LockButton { get { return lockButton; } }

        public void SetIcon(Sprite sp)
        {
            // The fade starts before the sprite is swapped; a null sprite hides the Image instead
            // of drawing an empty one.
            IconUtility.FadeInIcon(icon);
            icon.sprite = sp;
            icon.enabled = sp != null;
        }

        public void SetNationFlag(Sprite sprite)
        {
            nationFlag.sprite = sprite;
        }

        public void SetName(string name)
        {
            iconName.text = name;
        }

        public void SetBelongName(string name)
        {
            // Only the empty string hides the area; a null name leaves it shown because null !=
            // string.Empty.
            belongArea.SetActive(name != string.Empty);
            belongName.text = name;
        }

        public void SetType(string type)
        {
            typeName.text = type;
        }

        /// <summary>
        /// maxRarity sets how many blank slots show and rarity how many filled stars; for example
        /// rarity 3 and maxRarity 5 show five blanks with three stars over them. Counts above the
        /// array lengths are capped by the loop bounds.
        /// </summary>
        public void SetRarity(int rarity,int maxRarity,Sprite blankSprite)
        {
            for(int i = 0; i < this.rarity.blanks.Length; i++)
            {
                this.rarity.blanks[i].gameObject.SetActive(i < maxRarity);
                this.rarity.blanks[i].sprite = blankSprite;
            }

            for(int i = 0;i< this.rarity.stars.Length; i++)
            {
                this.rarity.stars[i].gameObject.SetActive(i < rarity);
            }
        }

        public void SetRarityBackground(Sprite bg)
        {
            backGround.sprite = bg;
        }
        public void SetRarityFrame(Sprite bg)
        {
            frame.sprite = bg;
        }

        public void SetLock(bool isLock)
        {
            lockIcon.sprite = isLock ? lockOn : lockOff;
        }

        public void SetActiveLockArea(bool active)
        {
            lockArea.SetActive(active);
        }

        public void SetActiveBelongArea(bool active)
        {
            belongArea.SetActive(active);
        }

        /// <summary>
        /// Shows or hides the lock icon only; lockArea is toggled separately through
        /// SetActiveLockArea.
        /// </summary>
        public virtual void SetMine(bool isMine)
        {
            lockIcon.gameObject.SetActive(isMine);
        }

        /// <summary>
        /// Serializable so the blank and star Image arrays can be assigned in the inspector; the
        /// entry at index i shows when i is below the given count.
        /// </summary>
        [System.Serializable]
        public struct Rarity
        {
            public Image[] blanks;
            public Image[] stars;
        }
    }
}
