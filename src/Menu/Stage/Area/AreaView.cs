/*
 * Exposes the area screen's serialized UI parts, such as the buttons, texts, canvas, scroll view,
 * right-hand sally panel and stamina view, through read-only properties. It also sets the
 * consecutive-sally button's enabled flag and shown count from a SallyModelManager.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using Marine.Menu.Sally;

namespace Marine.Menu.Stage.Area {

    public class AreaView : MonoBehaviour{

        [SerializeField]
        CommonButton okButton;

        [SerializeField]
        ConsecutiveButton consecutiveButton;

        [SerializeField]
        Text simpleSallyButtonText;

        [SerializeField]
        Text title;

        [SerializeField]
        Text suppress;

        [SerializeField]
        Canvas canvas;

        [SerializeField]
        ScrollRect scrollView;

        [SerializeField]
        SallyRightPresenter sallyRight;

        [SerializeField]
        StageStaminaView staminaView;

        public CommonButton OkButton {
            get { return okButton; }
        }

        public ConsecutiveButton ConsecutiveButton {
            get { return consecutiveButton; }
        }

        public Text Title {
            get { return title; }
        }

        public Text Suppress {
            get { return suppress; }
        }

        public Canvas Canvas {
            get { return canvas; }
        }

        public ScrollRect Scroll {
            get { return scrollView; }
        }

        public SallyRightPresenter SallyRight {
            get { return sallyRight; }
        }

        public StageStaminaView StaminaView {
            get { return staminaView; }
        }

        /// <summary>
        /// The enabled flag and the count are set independently, so the count is still updated when
        /// isEnableSally is false.
        /// </summary>
        public void SetConsecutiveCount(SallyModelManager model, bool isEnableSally) {
            consecutiveButton.Enable = isEnableSally;
            consecutiveButton.SetNumText(model.ConsecutiveCount);
        }
    }

}
