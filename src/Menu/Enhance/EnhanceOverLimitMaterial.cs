/*
 * One material slot on the over-limit screen. It switches between a filled state that shows the
 * material's added exp and an empty state with the disable plane shown; IsEmpty records which of
 * the two was applied last.
 */
namespace Marine.Menu.Enhance
{
    public abstract class EnhanceOverLimitMaterial : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Text exp = null;
        [UnityEngine.SerializeField]
        private UnityEngine.Transform layer = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Button selectButton = null;
        [UnityEngine.SerializeField]
        private UnityEngine.UI.Image disablePlane = null;

        public UnityEngine.UI.Button SelectButton { get { return selectButton; } }

        public UnityEngine.Transform Layer { get { return layer; } }

        public abstract UnityEngine.Transform Icon { get; }

        public bool IsEmpty { get { return isEmpty; } }

        private bool isEmpty = true;

        public virtual void SetData(OverlimitMaterialModel model)
        {
            exp.text = model.AddOverlimitExp.ToString();
            layer.gameObject.SetActive(true);
            selectButton.gameObject.SetActive(true);
            disablePlane.gameObject.SetActive(false);
            isEmpty = false;
        }

        public void SetDataNone()
        {
            exp.text = null;
            layer.gameObject.SetActive(false);
            // The select button stays active when the slot is empty, so an empty slot can still
            // open material selection.
            selectButton.gameObject.SetActive(true);
            disablePlane.gameObject.SetActive(true);
            isEmpty = true;
        }
    }
}
