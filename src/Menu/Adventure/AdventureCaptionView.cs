/*
 * Exposes an inspector-assigned caption Text component to other code.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Adventure
{
    public class AdventureCaptionView : MonoBehaviour
    {
        [SerializeField] private Text text;
        public Text Text { get { return text; } }
    }
}
