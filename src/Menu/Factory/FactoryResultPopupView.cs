/*
 * Fills the result popup's header, name and result texts for a ship or a part, and puts the
 * supplied icon under iconLayer. The presenter reads the close button and the icon canvas through
 * the properties.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Factory
{
    public class FactoryResultPopupView : MonoBehaviour
	{
		[SerializeField]
		private Text headerLabel;

		[SerializeField]
		private Text nameLabel;

		[SerializeField]
		private Text getLabel;

		[SerializeField]
		private Button closeButton;

		[SerializeField]
		private Transform iconLayer;

		[SerializeField]
		private Canvas iconCanvas;


		public Button CloseButton{ get{ return closeButton; } }
		public Canvas IconCanvas{ get{ return iconCanvas; } }


		public void SetShip( ShipModel model, ShipIconMini icon )
		{
			headerLabel.text = TextManager.Get( VELBEVEX.Text.Factory.ResultPopupTitleShip );
			nameLabel.text = model.Name;
			getLabel.text = TextManager.Get( VELBEVEX.Text.Factory.ResultTextShip );

			// Passing false to SetParent keeps the icon's local position, rotation and scale, so
			// it keeps its prefab layout inside the layer.
			icon.transform.SetParent( iconLayer, false );
		}

		public void SetParts( PartsModel model, PartsIconMini icon )
		{
			headerLabel.text = TextManager.Get( VELBEVEX.Text.Factory.ResultPopupTitleParts );
			nameLabel.text = model.Name;
			getLabel.text = TextManager.Get( VELBEVEX.Text.Factory.ResultTextParts );

			icon.transform.SetParent( iconLayer, false );
		}
    }
}
