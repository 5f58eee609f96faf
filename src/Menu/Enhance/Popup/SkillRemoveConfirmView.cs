/*
 * Exposes the removal confirm popup's OK and close buttons and its target text label, all assigned
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillRemoveConfirmView : MonoBehaviour
    {
        [SerializeField] private Button okButton;
        [SerializeField] private Button closeButton;
        [SerializeField] private Text targetText;

        public Button OkButton { get { return okButton; } }
        public Button CloseButton { get { return closeButton; } }
        public Text TargetText { get { return targetText; } }
    }
}
