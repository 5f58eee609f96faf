/*
 * Holds one serialized image and swaps its sprite when a reward icon is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Sally {
    public class StageRewardView : MonoBehaviour {
        [SerializeField]
        private Image rewardIcon;

        #region OriginalMethod

        public void SetIcon(Sprite icon) {
            rewardIcon.sprite = icon;
        }
        #endregion
    }
}
