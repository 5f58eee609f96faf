/*
 * A component that holds one inspector-assigned button and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
    public class MenuDebug : MonoBehaviour
    {
        [SerializeField]
        Button icon;
    }
}
