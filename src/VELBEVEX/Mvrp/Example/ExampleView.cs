/*
 * Passive view that exposes the HP input field and the two buttons assigned in the Inspector as
 * read-only properties for ExamplePresenter to bind.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VELBEVEX.Mvrp.Example
{
    public class ExampleView : MonoBehaviour
    {
        [SerializeField]
        private InputField hpTextField = null;
        public InputField HpTextField
        {
            get { return hpTextField; }
        }

        [SerializeField]
        private Button hpUpButton = null;
        public Button HpUpButton
        {
            get { return hpUpButton; }
        }

        [SerializeField]
        private Button loadButton = null;
        public Button LoadButton
        {
            get { return loadButton; }
        }

    }
}
