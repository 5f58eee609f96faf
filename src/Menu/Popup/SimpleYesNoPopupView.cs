/*
 * Holds the buttons and text fields of the yes/no popup; Init writes the given title and
 * description, and the presenter subscribes to the exposed buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
    /// <summary>
    /// はい・いいえで選択することができるシンプルなPopup
    /// </summary>
    public class SimpleYesNoPopupView : MonoBehaviour
    {
        [SerializeField] private Button yesButton = null;
        [SerializeField] private Button closeButton = null;
        [SerializeField] private Text title = null;
        [SerializeField] private Text description = null;

        public Button YesButton { get { return yesButton; } }
        public Button CloseButton { get { return closeButton; } }

        public void Init(string title, string description)
        {
            this.title.text = title;
            this.description.text = description;
        }
    }
}
