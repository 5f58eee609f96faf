/*
 * Backs the age confirmation form. Setup writes the header message with the item name and makes
 * the edit button focus the birth date field. IsDateOfBirthValid parses that field and checks a
 * rough age against the current time from the time manager.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Shop
{
    public class PurchaseAgeConfirmPopupView : MonoBehaviour
    {
        [SerializeField]
        private Text topMessageText;
        [SerializeField]
        private InputField dateOfBirthInputField;
        [SerializeField]
        private Button editDateOfBirthButton;
        [SerializeField]
        private Button okButton;
        [SerializeField]
        private Button cancelButton;

        public string DateOfBirth => dateOfBirthInputField.text;

        public Button OKButton => okButton;

        public Button CancelButton => cancelButton;

        public void Setup(string tryToBuyItemName)
        {
            topMessageText.text = string.Format(
                TextManager.Get(VELBEVEX.Text.Shop.AgeConfirmationTopMessage), tryToBuyItemName
            );

            // Subscribes on every Setup call, so calling Setup twice on one view focuses the field
            // once per subscription.
            editDateOfBirthButton.OnClickAsObservableWithTime(0.5f).Subscribe(_ => dateOfBirthInputField.ActivateInputField());
        }

        public bool IsDateOfBirthValid()
        {
            var str = dateOfBirthInputField.text;
            try
            {
                // Needs exactly eight digits in yyyyMMdd form; a null provider means the current
                // culture, and any parse failure is caught and returns false.
                var dateOfBirth = System.DateTime.ParseExact(str, "yyyyMMdd", null);
                var currentDateTime = SingletonClass<TimeManager>.Instance.GetCurrentDateTime();
                // Age is only the year difference: 20101231 checked in 2025 counts as 15 even
                // before the birthday. Ages 1 to 119 pass, so a birth year equal to the current
                // one fails.
                var age = currentDateTime.Year - dateOfBirth.Year;
                return age > 0 && age < 120;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
