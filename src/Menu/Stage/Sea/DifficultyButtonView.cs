/*
 * Exposes the difficulty button and restyles it for a given difficulty by picking a frame sprite
 * and a localized label.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Stage.Sea {
    public class DifficultyButtonView : MonoBehaviour {
        #region component
        [SerializeField]
        private Button difficultyButton = null;
        [SerializeField]
        private Image frame = null;
        [SerializeField]
        private Sprite[] sp = null;
        [SerializeField]
        private Text difficultyLabel = null;
        #endregion

        public Button DifficultyButton {
            get {
                return difficultyButton;
            }
        }

        /// <summary>
        /// 難易度モデルを受け取って変化
        /// </summary>
        /// <param name="type">Type.</param>
        public void ChangeColor(AreaDifficulty type) {
            // The enum's integer value indexes sp, so sp needs an entry at every value that is
            // passed in, or this throws IndexOutOfRangeException.
            frame.sprite = sp[type.GetHashCode()];
            // Any difficulty other than Normal, Hard and VeryHard still changes the frame but
            // keeps the previous label text.
            switch (type) {
                case AreaDifficulty.Normal:
                    difficultyLabel.text = TextManager.Get(VELBEVEX.Text.Stage.Normal);
                    break;
                case AreaDifficulty.Hard:
                    difficultyLabel.text = TextManager.Get(VELBEVEX.Text.Stage.Hard);
                    break;
                case AreaDifficulty.VeryHard:
                    difficultyLabel.text = TextManager.Get(VELBEVEX.Text.Stage.VeryHard);
                    break;
            }
        }
    }
}
