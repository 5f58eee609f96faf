/*
 * Empty component with no fields or behaviour, referenced by the cursor presenter.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    public class NullObjectCursorCoreView : MonoBehaviour
    {
    }
}
