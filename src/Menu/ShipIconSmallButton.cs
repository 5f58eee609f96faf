/*
 * Binds the generic small icon button to ShipIconSmall with nothing added.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class ShipIconSmallButton : IconSmallButton<ShipIconSmall>
	{
	}
}
