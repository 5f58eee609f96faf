/*
 * Scene component exposing the inspector-set camera rotation speed and radius, both defaulting to
 * 1, as read-only values.
 */
using UnityEngine;

namespace Marine.ShipModelViewer
{
	/// <summary>
	/// カメラの設定で、シーン上にある奴.
	/// </summary>
	public class CameraConfig : MonoBehaviour
	{
		[SerializeField]
		private float cameraSpeed = 1.0f;

		[SerializeField]
		private float cameraRadius = 1.0f;

		public float CameraRotationSpeed
		{
			get
			{
				return cameraSpeed;
			}
		}

		public float CameraRadius
		{
			get
			{
				return cameraRadius;
			}
		}
	}
}
