/*
 * Exposes the mastery result popup's message text, skill name text and close button, all assigned
 * in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class SkillMasteryResultView : MonoBehaviour
    {
        [SerializeField] private Text text;
        [SerializeField] private Text skillName;
        [SerializeField] private Button closeButton;

        public Text Text { get { return text; } }
        public Text SkillName { get { return skillName; } }
        public Button CloseButton { get { return closeButton; } }

    }
}
