namespace Marine.Menu.Fleet.Popup
{
	/// <summary>
	/// The options of the ship auto-fleet popup, in button order: button i sets filter bit i + 1,
	/// so Crew is FleetAutoOrganaization.TypeCrew and Parts is FleetAutoOrganaization.TypeParts.
	/// </summary>
	public enum ShipOption
	{
		Crew,
		Parts,
	}
}
