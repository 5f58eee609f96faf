using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Adds the level, the ship marks (special attack, flagship, no air attack) and the aircraft
	/// counts to the middle icon view.
	/// </summary>
	public class ShipIconMiddleView : IconMiddleBaseView
	{
		[SerializeField]	private Text		level;
		[SerializeField]	private GameObject	specialMark;
		[SerializeField]	private GameObject	flagMark;
		[SerializeField]	private GameObject	cantAircraftAttackMark;
		[SerializeField]	private GameObject	aircraftArea;
		[SerializeField]	private Text		bomberNum;
		[SerializeField]	private Text		fighterNum;

		public void SetLevel( int level )
		{
			this.level.text = string.Format( "Lv.{0}", level );
		}

		public void SetSpecialMark( bool enable )
		{
			specialMark.SetActive( enable );
		}

		public void SetFlagMark( bool isFlagShip )
		{
			flagMark.SetActive( isFlagShip );
		}

		/// <summary>
		/// The area shows only for ships that carry aircraft.
		/// </summary>
		public void SetAircraftNum( int bomber, int fighter )
		{
			aircraftArea.SetActive( 0 < bomber || 0 < fighter );
			bomberNum.text = bomber.ToString();
			fighterNum.text = fighter.ToString();
		}

		public void SetAircraftCantAttackMark( bool cantAttack )
		{
			if( cantAircraftAttackMark != null )
			{
				cantAircraftAttackMark.SetActive( cantAttack );
			}
		}
	}
}
