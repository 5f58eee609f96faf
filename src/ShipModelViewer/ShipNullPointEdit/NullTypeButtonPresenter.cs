/*
 * Cycles the marker type shown on a single button. Each click advances an index into
 * NullTypeInfo.NullTypeInfoArray, wrapping to the start, and updates the label. CurrentType
 * exposes the selected entry's type to the other presenters, which subscribe to the same click
 * stream.
 */
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// NullTypeButtonPresenter
    /// </summary>
    [RequireComponent(typeof(NullTypeButtonView))]
    public class NullTypeButtonPresenter : MonoBehaviour
    {
        [SerializeField] NullTypeButtonView view;

        private NullTypeButtonModel model = new NullTypeButtonModel();

        public Marine.NullObjectType CurrentType
        {
            get { return NullTypeInfo.NullTypeInfoArray[model.CurrentNullTypeIndex].NullType; }
        }

        /// <summary>
        /// Must run before other handlers subscribe to OnClickButtonAsObservable if they are to
        /// read the updated CurrentType.
        /// </summary>
        public void Initialize()
        {
            view.Button.Text.text = NullTypeInfo.NullTypeInfoArray[model.CurrentNullTypeIndex].ButtonText;

            OnClickButtonAsObservable().Subscribe(_ => Next());
        }

        public System.IObservable<Unit> OnClickButtonAsObservable()
        {
            return view.Button.Button.OnClickAsObservable();
        }

        /// <summary>
        /// With three entries, index 2 advances to 3, reaches the length and resets to 0.
        /// </summary>
        private void Next()
        {
            // 切り替え
            model.CurrentNullTypeIndex++;
            if (model.CurrentNullTypeIndex >= NullTypeInfo.NullTypeInfoArray.Length)
                model.CurrentNullTypeIndex = 0;

            // 表示
            view.Button.Text.text = NullTypeInfo.NullTypeInfoArray[model.CurrentNullTypeIndex].ButtonText;
        }
    }
}
