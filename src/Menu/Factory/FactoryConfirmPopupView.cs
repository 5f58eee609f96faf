/*
 * Holds the confirm popup's UI widgets and exposes most of them read-only, so a caller can fill
 * the header, time, target and question texts and attach handlers to the OK and close buttons.
 * SetMaterialData fills in the material icon and writes both the player's count and the required
 * count.
 */
namespace Marine.Menu.Factory
{
	using UnityEngine;
	using UnityEngine.UI;

    /// <summary>
    /// 工廠確認の画面のView
    /// </summary>
    public class FactoryConfirmPopupView : MonoBehaviour
    {
        [SerializeField]
        Text headerText;
        public Text HeaderText
        {
            get { return headerText; }
        }

        [SerializeField]
        Button okButton;
        public Button OkButton
        {
            get { return okButton; }
        }

        [SerializeField]
        Button closeButton;
        public Button CloseButton
        {
            get { return closeButton; }
        }

        [SerializeField]
        Image materialIcon;

        [SerializeField]
        Text needMaterialNum;

        [SerializeField]
        Text playerMaterialNum;

        [SerializeField]
        Text factoryTime;
        public Text FactoryTime
        {
            get { return factoryTime; }
        }

        [SerializeField]
        Text factoryTimeLabel;
        public Text FactoryTimeLabel
        {
            get { return factoryTimeLabel; }
        }

        [SerializeField]
        Text targetText;
        public Text TargetText
        {
            get { return targetText; }
        }

        [SerializeField]
        Text askText;
        public Text AskText
        {
            get { return askText; }
        }

        /// <summary>
        /// 素材の情報設定
        /// </summary>
        /// <param name="needItem">必要な素材</param>
        /// <param name="num">素材の数</param>
        public void SetMaterialData( ItemModel needItem, int num )
        {
			materialIcon.sprite = needItem.Icon;
			playerMaterialNum.text = num.ToString();
			needMaterialNum.text = needItem.Quantity.ToString();

            // The colour is only ever set here when the player is short. For example, num 3
            // against Quantity 5 tints the player count with MenuConfig.LowColor, while 5 against
            // 5 leaves whatever colour the Text already had.
            if (num < needItem.Quantity)
            {
                playerMaterialNum.color = MenuConfig.LowColor;
            }
        }
    }
}
