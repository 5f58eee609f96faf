/*
 * Empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.UserProfile.ProfileIconChange
{
    public class ProfileIconChangeView : MonoBehaviour
    {

    }
}
