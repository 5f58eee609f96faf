/*
 * Lists ship model quality levels; High is 0, the default.
 */
namespace Marine.Ship
{
	public enum ShipModelQuality
	{
		High,
		Low
	}
}
