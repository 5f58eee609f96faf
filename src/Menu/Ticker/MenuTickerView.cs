/*
 * Holds the Text component for the menu ticker and exposes it read-only so other code can fill it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Ticker
{
    public class MenuTickerView : MonoBehaviour
    {
        [SerializeField]
        private Text message;

        public Text Message
        {
            get { return message; }
        }
    }
}
