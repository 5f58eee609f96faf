/*
 * Shows the evolution's rarity before and after, the currency it needs and the currency the model
 * reports as held. Each value is written as plain ToString text.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Enhance.Popup
{
    public class EvolutionConfirmView : MonoBehaviour
    {
        [SerializeField] private Button closeButton;
        [SerializeField] private Button okButton;
        [SerializeField] private GameObject materialList;
        [SerializeField] private Text rarityBefore;
        [SerializeField] private Text rarityAfter;
        [SerializeField] private Text needCurrency;
        [SerializeField] private Text currency;

        public Button CloseButton { get { return closeButton; } }
        public Button OkButton { get { return okButton; } }
        public GameObject MaterialList { get { return materialList; } }

        /// <summary>
        /// The model must have non-null Before and After. The texts are set once, and nothing here
        /// refreshes them later.
        /// </summary>
        public void Init(EnhanceEvolutionModelBase model)
        {
            rarityBefore.text = model.Before.Rarity.ToString();
            rarityAfter.text = model.After.Rarity.ToString();
            needCurrency.text = model.NeedCurrency.ToString();
            currency.text = model.Currency.ToString();
        }
    }
}
