/*
 * Holds the select list's widgets and shows the empty-list message, whose text depends on the
 * shared enhance type.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance
{
    public class EnhanceSelectView : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect scroll;
        [SerializeField]
        private Text headerLabel;
        [SerializeField]
        private GameObject headerLabelFrame;
        [SerializeField]
        private Text noneText;
        [SerializeField]
        private SortButtonStatus sortStatus;

        public ScrollRect Scroll { get { return scroll; } }

        public Text HeaderLabel { get { return headerLabel; } }

        public GameObject HeaderLabelFrame { get { return headerLabelFrame; } }

        public SortButtonStatus SortStatus { get { return sortStatus; } }

        public void SetNoneText(bool isNone)
        {
            // The text is set whether or not the label is shown. Types outside the switch,
            // ShipLevelUp included, use the over-limit message.
            noneText.gameObject.SetActive(isNone);

            var text = VELBEVEX.Text.Enhance.ListNotOverlimit;
            switch (SingletonClass<EnhanceModel>.Instance.EnhanceType)
            {
                case EnhanceType.ShipOverLimit:
                    text = VELBEVEX.Text.Enhance.ListNotOverlimit;
                    break;
                case EnhanceType.ShipEvolution:
                    text = VELBEVEX.Text.Enhance.ListNotEvolution;
                    break;
                case EnhanceType.ShipSkill:
                    text = VELBEVEX.Text.Enhance.ListNotSkill;
                    break;
                default:
                    break;
            }

            noneText.text = VELBEVEX.Text.TextManager.Get(text);
        }
    }
}
