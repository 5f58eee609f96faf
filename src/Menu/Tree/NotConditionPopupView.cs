/*
 * Fills the not-available popup with a heading that names the part's ship type and up to two
 * condition rows, each shown or hidden depending on whether its condition applies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Tree
{
    public class NotConditionPopupView : MonoBehaviour
    {
        /// <summary>
        /// One condition row: its root object, its text, and a label that is switched on when that
        /// condition is met.
        /// </summary>
        [Serializable]
        public struct ConditionContent
        {
            public GameObject obj;
            public Text conditionText;
            public GameObject clearLabel;
        }

        [SerializeField]
        private Text topText;
        [SerializeField]
        private NotConditionPopupView.ConditionContent condition1;
        [SerializeField]
        private NotConditionPopupView.ConditionContent condition2;
        [SerializeField]
        private Button closeButton;

        public Button CloseButton
        {
            get { return closeButton; }
        }

        /// <summary>
        /// Row one appears only when a previous part exists. It names that part's ship type and
        /// turns its label on when the previous part's State is Cleared. Row two appears only when
        /// UnlockName is neither null nor empty, and it names the unlock. A row whose condition is
        /// absent has its whole object deactivated rather than left with stale text.
        /// </summary>
        public void SetData(TreePartsModel partsModel, TreePartsModel previousModel)
        {
            topText.text = string.Format(TextManager.Get(VELBEVEX.Text.Tree.NotConditionFormat), partsModel.ShipTypeName);
            if (previousModel != null)
            {
                condition1.obj.SetActive(true);
                condition1.conditionText.text = string.Format(TextManager.Get(VELBEVEX.Text.Tree.NotClearTreeStoryFormat), previousModel.ShipTypeName);
                condition1.clearLabel.SetActive(previousModel.State == TreeState.Cleared);
            }
            else
            {
                condition1.obj.SetActive(false);
            }
            if (!string.IsNullOrEmpty(partsModel.UnlockName))
            {
                condition2.obj.SetActive(true);
                condition2.conditionText.text = string.Format(TextManager.Get(VELBEVEX.Text.Tree.NotClearMainStoryFormat), partsModel.UnlockName);
                condition2.clearLabel.SetActive(string.IsNullOrEmpty(partsModel.UnlockName));
            }
            else
            {
                condition2.obj.SetActive(false);
            }
        }
    }
}
