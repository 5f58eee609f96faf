/*
 * Displays the over-limit confirmation: the exp to be gained, set into a localized format string,
 * the next currency cost and the held currency.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class OverLimitConfirmView : MonoBehaviour
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button okButton;
        [SerializeField] private GameObject materialList;
        [SerializeField] private Text exp;
        [SerializeField] private Text needCurrency;
        [SerializeField] private Text currency;
        [SerializeField] private GameObject warning;

        public GameObject MaterialList
        {
            get{ return materialList; }
        }

        public Button OkButton
        {
            get{ return okButton; }
        }

        public Button CloseButton
        {
            get{ return closeButton; }
        }

        public void Init(EnhanceOverLimitModelBase model, bool isHighRarityMaterial)
        {
            // GetExp is turned into text before formatting, so the format string receives a
            // string, not a number.
            exp.text = string.Format(TextManager.Get(VELBEVEX.Text.Enhance.ConfirmOverlimitPoint), model.GetExp.ToString());
            needCurrency.text = model.NextCurrency.ToString();
            currency.text = model.Currency.ToString();

            // The warning object is shown only when the caller flags a high-rarity material.
            warning.SetActive(isHighRarityMaterial);
        }
    }
}
