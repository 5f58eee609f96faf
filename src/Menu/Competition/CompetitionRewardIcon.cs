/*
 * Item icon that shows a fail image when a destroy reward was not obtained.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Competition {
    /// <summary>
    /// 討伐報酬の獲得状況アイコン
    /// </summary>
    public class CompetitionRewardIcon : ItemIcon {
        [SerializeField]
        private Image failImage;


        /// <summary>
        /// 獲得していないのはfalse
        /// 獲得しているのはtrue
        /// </summary>
        public bool IsGot {
            // The image's enabled state is the only storage; enabled means not obtained.
            get {
                return !failImage.enabled;
            }
            set {
                failImage.enabled = !value;
            }
        }
    }
}
