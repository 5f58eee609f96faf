namespace Marine.ShipModelViewer
{
	/// <summary>
	/// Holds camera movement data.
	/// </summary>
	public class CameraInfo
	{
		/// <summary>
		/// カメラの移動のLerpValue.
		/// </summary>
		public float PositionLerpValue;
	}
}
