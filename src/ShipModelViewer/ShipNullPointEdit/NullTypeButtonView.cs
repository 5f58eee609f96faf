/*
 * Exposes the serialized marker-type button to its presenter through a read-only property.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// NullTypeButtonView
    /// </summary>
    public class NullTypeButtonView : MonoBehaviour
    {
        [SerializeField, Header("ヌルオブジェクトボタン")] NullObjectButton button;

        public NullObjectButton Button { get { return button; } }
    }
}
