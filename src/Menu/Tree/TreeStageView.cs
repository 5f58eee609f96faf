/*
 * Holds the serialized UI references of the stage selection screen and exposes them read-only to
 * TreeStagePresenter, which drives the scroll list, right panel, stamina display and OK button
 * through them.
 */
using Marine.Menu.Sally;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Tree
{
    /// <summary>
    /// ステージ選択View
    /// </summary>
    public class TreeStageView : MonoBehaviour
    {
        [SerializeField]
        private CommonButton okButton;
        [SerializeField]
        private Text title;
        [SerializeField]
        private Text suppress;
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private ScrollRect scrollView;
        [SerializeField]
        private SallyRightPresenter sallyRight;
        [SerializeField]
        private StageStaminaView staminaView;

        public CommonButton OkButton { get { return okButton; } }
        public Text Title { get { return title; } }

        public Text Suppress { get { return suppress; } }

        public Canvas Canvas { get { return canvas; } }

        public ScrollRect ScrollView { get { return scrollView; } }

        public SallyRightPresenter SallyRight { get { return sallyRight; } }

        public StageStaminaView StaminaView { get { return staminaView; } }

        public void SetButtonActivity(bool isActive)
        {
            // Sets Enable on the CommonButton found on the OK button's own GameObject; the
            // GameObject's active state is not touched.
            okButton.gameObject.GetComponent<CommonButton>().Enable = isActive;
        }
    }
}
