/*
 * Gives typed access to skybox settings. The three colours are global shader properties and reach
 * every shader that reads them, while cloud cover, visibility, wind, and the sun and moon
 * directions are set on the wrapped material.
 */
using UnityEngine;

namespace Marine.Environment.Skybox
{
	public class SkyboxView
	{
		Material mat;

		public SkyboxView (Material skyboxMaterial)
		{
			this.mat = skyboxMaterial;
		}

		public Color HorizonColor {
			get {
				return Shader.GetGlobalColor("_HorizonColor");
			}
			set {
				Shader.SetGlobalColor("_HorizonColor", value);
			}
		}

		public Color SunColor {
			get {
				return Shader.GetGlobalColor("_SunColor");
			}
			set {
				Shader.SetGlobalColor("_SunColor", value);
			}
		}

		public Color MoonColor {
			get {
				return Shader.GetGlobalColor("_MoonColor");
			}
			set {
				Shader.SetGlobalColor("_MoonColor", value);
			}
		}

		public float CloudCover01 {
			get {
				return mat.GetFloat("_CloudCover");
			}
			set {
				mat.SetFloat("_CloudCover", Mathf.Clamp01(value));
			}
		}

		public float Visibility {
			get {
				// Visibility is stored inverted and clamped: setting 0.8 writes 0.2, and setting
				// 1.5 writes 0, so it reads back as 1.
				return 1 - mat.GetFloat("_InverseVisibility");
			}
			set {
				mat.SetFloat("_InverseVisibility", Mathf.Clamp01(1 - value));
			}
		}

		public Vector2 WindVector {
			get {
				return GetWindVector();
			}
			set {
				SetWindVector(value);
			}
		}

		public void SetSunAndMoonDirections(Vector3 eulerSunDirection, Vector3 eulerMoonDirection)
		{
			// Zero Euler angles give the direction (0, 0, -1).
			var sunDir = Quaternion.Euler(eulerSunDirection) * -Vector3.forward;
			mat.SetVector("_SunDirection", sunDir);
			var moonDir = Quaternion.Euler(eulerMoonDirection) * -Vector3.forward;
			mat.SetVector("_MoonDirection", moonDir);
		}

		Vector2 GetWindVector()
		{
			var v4 = mat.GetVector("_WindVector");
			// Only zw is used. The setter scales by 0.1 and the getter does not undo it, so
			// setting (10, 0) reads back as (1, 0).
			return new Vector2(v4.z, v4.w);
		}

		void SetWindVector(Vector2 v2)
		{
			var vec4 = new Vector4(0, 0, v2.x, v2.y) * 0.1f;
			mat.SetVector("_WindVector", vec4);
		}
	}
}
