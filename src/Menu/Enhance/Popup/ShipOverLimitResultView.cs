/*
 * Exposes the over-limit result popup's close button, assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Enhance.Popup
{
    public class ShipOverLimitResultView : MonoBehaviour
    {
        [SerializeField] private Button closeButton;

        public Button CloseButton { get { return closeButton; } }
    }
}
