/*
 * Holds the inspector-assigned label RectTransforms; the text presenter treats element i as the
 * label for null-point slot i.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{ 
    public class NullObjectTextCoreView : MonoBehaviour
    {
        [SerializeField, Header("テキスト")] 
        private RectTransform[] textTransformArray;

        public RectTransform[] TextTransformArray
        {
            get { return textTransformArray; }
        }
    }
}
