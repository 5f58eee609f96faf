/*
 * Binds the generic mini icon button to ShipIconMini with nothing added.
 */
using UnityEngine;

namespace Marine.Menu
{
	public class ShipIconMiniButton : IconMiniButton<ShipIconMini>
	{
	}
}
