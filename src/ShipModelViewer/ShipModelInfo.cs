using Marine.Ship;
using Marine.Skybox;
using Marine.Weather;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// 艦表示などの情報.
	/// </summary>
	public class ShipModelInfo
	{
		/// <summary>
		/// 艦ID.
		/// </summary>
		public int ShipId;

		/// <summary>
		/// 品質.
		/// </summary>
		public ShipModelQuality Quality;
	}
}
