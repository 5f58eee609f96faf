/*
 * Gives a button one of three looks: active, cleared or completed. It shows at most one of two
 * optional badge images. An unassigned image is simply skipped.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Stage {
    /// <summary>
    /// ワールド・海域・エリアにてボタンのクリア完了判定を行う
    /// </summary>
    public class ButtonActiveState : MonoBehaviour {
        [SerializeField]
        private Image clearImage = null;
        [SerializeField]
        private Image completeImage = null;

        /// <summary>
        /// Active hides both badges; Cleared and Completed each show only their own badge.
        /// </summary>
        public void Active() {
            if (clearImage != null) {
                clearImage.gameObject.SetActive(false);
            }

            if (completeImage != null) {
                completeImage.gameObject.SetActive(false);
            }
        }

        public void Cleared() {
            if (clearImage != null) {
                clearImage.gameObject.SetActive(true);
            }

            if (completeImage != null) {
                completeImage.gameObject.SetActive(false);
            }
        }

        public void Completed() {
            if (clearImage != null) {
                clearImage.gameObject.SetActive(false);
            }

            if (completeImage != null) {
                completeImage.gameObject.SetActive(true);
            }
        }
    }
}
