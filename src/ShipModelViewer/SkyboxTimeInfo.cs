/*
 * Holds one SkyboxTime value in a public field.
 */
using Marine.Skybox;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 空時刻の情報.
	/// </summary>
	public class SkyboxTimeInfo
	{
		public SkyboxTime SkyboxTime;
	}
}
