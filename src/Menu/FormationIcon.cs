/*
 * Wraps a formation icon view together with a button. It fills the view from a formation model or
 * from an id lookup, and switches the view's look between button and plain modes.
 */
using UnityEngine.UI;
using UnityEngine;
using UniRx;

namespace Marine.Menu
{
    public class FormationIcon : MonoBehaviour
    {
        [SerializeField]
        protected FormationIconView view;
        [SerializeField]
        private Button button;

        public void EnableButton(bool b)
        {
            button.enabled = b;
            view.setView(b);
        }

        public void SetObserver(System.Action onClick)
        {
            // Clicks pass through a helper with a 0.5 second window. Each call adds another
            // subscription.
            button.OnClickAsObservableWithTime(0.5f).Subscribe(_ => onClick());
        }

        public void SetData(FormationModel model)
        {
            view.FormationIcon.sprite = model.FormationIconSmall;
            view.FormationName.text = model.FormationName;
            // Called with no argument, so the compatibility mark is hidden.
            view.SetCompatibility();
        }

        public void SetData(int formationId)
        {
            var resource = GameManager.Instance.BasicAssets.GetFormation(formationId);
            view.FormationIcon.sprite = resource.IconSmall;
            view.FormationName.text = resource.FormationName;
            view.SetCompatibility();
        }

        public void SetTextColor(bool isblack = false)
        {
            // Brown text turns the shadow off; the default text color keeps it on.
            view.FormationName.color = isblack ? MenuConfig.BrownColor : MenuConfig.DefaultColor;
            view.SetShadow(!isblack);
        }
    }
}
