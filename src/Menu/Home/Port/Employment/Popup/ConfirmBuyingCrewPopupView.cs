/*
 * Fills the hire confirmation popup with the crew's icon and with the required versus owned
 * amounts of ration and money, taken from the item manager. A required count turns red only when
 * it exceeds what is owned. For example, needing 50 rations with 40 owned turns the required
 * ration count red, while 40 needed with 40 owned leaves it unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Home.Port.Employment.Popup
{
    public class ConfirmBuyingCrewPopupView : MonoBehaviour
    {
        [SerializeField]
        CrewIconMiddle crewIconPrefab = null;

        [SerializeField]
        RectTransform crewIconHolderTr = null;

        [SerializeField]
        Image requiredRationIconImage = null;

        [SerializeField]
        Text requiredRationCountText = null;

        [SerializeField]
        Text ownedRationCountText = null;

        [SerializeField]
        Image requiredMoneyIconImage = null;

        [SerializeField]
        Image ownedMoneyIconImage = null;

        [SerializeField]
        Text requiredMoneyCountText = null;

        [SerializeField]
        Text ownedMoneyCountText = null;

        [SerializeField]
        Button okButton = null;

        [SerializeField]
        Button cancelButton = null;

        public Button OkButton
        {
            get { return okButton; }
        }

        public Button CancelButton
        {
            get { return cancelButton; }
        }

        public void ShowInfo(EmployableCrewModel model)
        {
            // The icon is placed under the holder keeping its local layout, and its focus is
            // turned off right after Init.
            var crewIcon = Instantiate(crewIconPrefab, crewIconHolderTr, false);
            //　編成中のアイコンを雇用予定の表示に使ってるため、回避する
            crewIcon.Init(new CrewModel(model), IconMiddleBase.DetailButtonMode.LongPress);
            crewIcon.SetFocus(false);

            // Owned amounts are read from the item manager's current models when the popup is
            // filled, so changes made while it is open are not reflected.
            var ration = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.ResourceRation);
            requiredRationIconImage.sprite = ration.Icon;
            requiredRationCountText.text = string.Format("{0}", model.Ration.Quantity);
            ownedRationCountText.text = string.Format("{0}", ration.Quantity);
            if (model.Ration.Quantity > ration.Quantity)
            {
                requiredRationCountText.color = Color.red;
            }

            var money = SingletonClass<ItemManager>.Instance.GetItemModel(ImportantItem.CurrencyMoney);
            requiredMoneyIconImage.sprite = money.Icon;
            requiredMoneyCountText.text = string.Format("{0}", model.Currency);
            ownedMoneyCountText.text = string.Format("{0}", money.Quantity);
            // The money row gets an icon for both the required and the owned amount; the ration
            // row sets only the required icon.
            ownedMoneyIconImage.sprite = money.Icon;
            if (model.Currency > money.Quantity)
            {
                requiredMoneyCountText.color = Color.red;
            }
        }
    }
}
