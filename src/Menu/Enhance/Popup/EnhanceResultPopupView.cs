/*
 * Holds the inspector-assigned parts of the enhance result popup. Each part is exposed through a
 * read-only property for the presenter to fill.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class EnhanceResultPopupView : MonoBehaviour
    {
        [SerializeField] private Text title;
        [SerializeField] private Button closeButton;
        [SerializeField] private Canvas iconCanvas;
        [SerializeField] private Image icon;
        [SerializeField] private ParticleSystem particle;
        [SerializeField] private Transform parent;
        [SerializeField] private Animator anime;

        public Text Title { get { return title; } }
        public Button CloseButton { get { return closeButton; } }
        public Canvas IconCanvas { get { return iconCanvas; } }
        public Image Icon { get { return icon; } }
        public ParticleSystem Particle { get { return particle; } }
        public Transform Parent { get { return parent; } }
        /// <summary>
        /// Its states are started by name from the presenter, such as "Evolution" or "Overlimit".
        /// </summary>
        public Animator Anime { get { return anime; } }
    }
}
