/*
 * Shows one description line for a formation slot, picking the text and colour from the slot's
 * value.
 */
using VELBEVEX.Text;
using UnityEngine;
using UnityEngine.UI;
using Status = VELBEVEX.Text.Fleet;

namespace Marine.Menu.Sally.Formation
{
	public class FormationDescription : MonoBehaviour
	{
		[SerializeField]
		private Text description;

		/// <summary>
		/// Holds the colour of the last SetDescription call; it starts as the default colour.
		/// </summary>
		private Color col = MenuConfig.DefaultColor;

		public void SetDescription( int no )
		{
			string text = string.Empty;
			// Values 1 to 4 use HighColor, 5 uses the default colour, and 6 to 9 use LowColor. Any
			// other value, including 0 or a negative number, falls back to text 5 with the default
			// colour.
			switch( no ) {
				case 9:
					text = TextManager.Get( Status.FormationText9 );
					col = MenuConfig.LowColor;
					break;
				case 8:
					text = TextManager.Get( Status.FormationText8 );
					col = MenuConfig.LowColor;
					break;
				case 7:
					text = TextManager.Get( Status.FormationText7 );
					col = MenuConfig.LowColor;
					break;
				case 6:
					text = TextManager.Get( Status.FormationText6 );
					col = MenuConfig.LowColor;
					break;
				case 5:
					text = TextManager.Get( Status.FormationText5 );
					col = MenuConfig.DefaultColor;
					break;
				case 4:
					text = TextManager.Get( Status.FormationText4 );
					col = MenuConfig.HighColor;
					break;
				case 3:
					text = TextManager.Get( Status.FormationText3 );
					col = MenuConfig.HighColor;
					break;
				case 2:
					text = TextManager.Get( Status.FormationText2 );
					col = MenuConfig.HighColor;
					break;
				case 1:
					text = TextManager.Get( Status.FormationText1 );
					col = MenuConfig.HighColor;
					break;
				default:
					text = TextManager.Get( Status.FormationText5 );
					col = MenuConfig.DefaultColor;
					break;
			}
			description.text = text;
			description.color = col;
		}
	}
}
