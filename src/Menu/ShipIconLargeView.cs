using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// Adds the ship's level, cost, overlimit count, marks, type and aircraft counts to the large
	/// icon view.
	/// </summary>
	public class ShipIconLargeView : IconLargeBaseView
	{
		[SerializeField]	private Text			level;
		[SerializeField]	private Text			cost;
		[SerializeField]	private GameObject[]	overlimitCounts;
		[SerializeField]	private GameObject		flagMark;
		[SerializeField]	private GameObject		specialMark;
		[SerializeField]	private Image			shipType;
		[SerializeField]	private GameObject		ownNameArea;
		[SerializeField]	private GameObject		aircraftArea;
		[SerializeField]	private Text			bomberNum;
		[SerializeField]	private Text			fighterNum;

		public void SetLevel( int level )
		{
			this.level.text = level.ToString();
		}

		public void SetCost( int cost )
		{
			this.cost.text = cost.ToString();
		}

		/// <summary>
		/// As on the middle icon, a count object stays visible only at or above the overlimit value.
		/// </summary>
		public void SetOverlimitCount( int overlimit )
		{
			for( int count = 0; count < overlimitCounts.Length; count++ )
			{
				overlimitCounts[count].SetActive( count >= overlimit );
			}
		}

		public void SetIsFlagShip( bool isFlagShip )
		{
			flagMark.SetActive( isFlagShip );
		}

		public void SetIsScpecialAttack( bool isSpecialAttack )
		{
			specialMark.SetActive( isSpecialAttack );
		}

		public void SetShipTypeName( Sprite type )
		{
			shipType.sprite = type;
		}

		public void SetActiveOwnNameArea( bool active )
		{
			ownNameArea.SetActive( active );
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
	}
}
