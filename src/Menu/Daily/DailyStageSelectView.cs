/*
 * Holds the serialized references of the daily stage selection screen and exposes them through
 * read-only properties for the presenter to drive. Its only behavior is SetConsecutiveCount, which
 * applies the presenter's enable decision to the consecutive button and shows the remaining count
 * from SallyModelManager.
 */
namespace Marine.Menu.Daily
{
    using UnityEngine;
    using UnityEngine.Assertions;
    using UnityEngine.UI;
    using Marine.Menu.Sally;

    public class DailyStageSelectView : MonoBehaviour
    {
        [SerializeField]
        CommonButton okButton;

        [SerializeField]
        ConsecutiveButton consecutiveButton;

        [SerializeField]
        Text title;

        [SerializeField]
        Text suppress;

        [SerializeField]
        Canvas canvas;

        [SerializeField]
        ScrollRect scrollView;

        /// <summary>
        /// Right-side panel that shows the selected stage's details and its stamina cost.
        /// </summary>
        [SerializeField]
        SallyRightPresenter sallyRight;

        [SerializeField]
        StageStaminaView staminaView;

        public CommonButton OkButton
        {
            get
            {
                return okButton;
            }
        }

        public ConsecutiveButton ConsecutiveButton {
            get {
                return consecutiveButton;
            }
        }

        public Text Title
        {
            get
            {
                return title;
            }
        }

        public Text Suppress
        {
            get
            {
                return suppress;
            }
        }

        public Canvas Canvas
        {
            get
            {
                return canvas;
            }
        }

        public ScrollRect ScrollView
        {
            get
            {
                return scrollView;
            }
        }

        public SallyRightPresenter SallyRight
        {
            get
            {
                return sallyRight;
            }
        }

        public StageStaminaView StaminaView
        {
            get
            {
                return staminaView;
            }
        }

        /// <summary>
        /// The enable state and the count are set independently, so the remaining count shows even
        /// when the button is disabled, including a count of zero.
        /// </summary>
        public void SetConsecutiveCount(SallyModelManager model, bool isEnableSally)
        {
            consecutiveButton.Enable = isEnableSally;
            consecutiveButton.SetNumText(model.ConsecutiveCount);
        }
    }
}
