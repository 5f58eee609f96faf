/*
 * Exposes the popup's OK, close and reset buttons. ListFilterPopupPresenterBase subscribes to them
 * in Init to commit, close or reset the working filter data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class ListFilterPopupView : MonoBehaviour
    {
        [SerializeField]
        private Button okButton = default;

        public Button OkButton
        {
            get { return this.okButton; }
        }

        [SerializeField]
        private Button closeButton = default;

        public Button CloseButton
        {
            get { return this.closeButton; }
        }

        [SerializeField]
        private Button resetButton = default;

        public Button ResetButton
        {
            get { return this.resetButton; }
        }
    }
}
