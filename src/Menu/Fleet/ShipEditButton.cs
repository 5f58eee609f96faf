using UnityEngine;

namespace Marine.Menu.Fleet
{
	/// <summary>
	/// Has no members of its own; all behaviour comes from ScrollItemBase.
	/// </summary>
	public class ShipEditButton : ScrollItemBase
	{
	}
}
