/*
 * ScriptableObject holding one environment's settings: skybox material, lens flare switch,
 * post-processing profile, sea colours, fog, directional light, ambient colour, shadow strength,
 * sun and moon directions and sea specular modifier. Every field is exposed through a read-only
 * property, and only shadow strength is adjusted on read.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Marine.Tools.Skybox
{
	/// <summary>
	/// Adds a "ScriptableObject/SkyboxInfo" entry to Unity's asset creation menu, with default file
	/// name "SkyboxInfo"; the large order value places it low in that menu.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObject/SkyboxInfo", fileName = "SkyboxInfo", order = 99999)]
	public class SkyboxInfo : ScriptableObject
	{
		public const string DefaultAssetName = "SkyboxInfo";

		[SerializeField] private Material material;

		[SerializeField] private bool isUseLensFlare;
		
		[SerializeField]private PostProcessingProfile postProProfile;

		/// <summary>
		/// Neither sea colour has an initializer, so new assets start with Color's default of (0,
		/// 0, 0, 0).
		/// </summary>
		[SerializeField] private Color seaShallowColor;
		[SerializeField] private Color seaDeepColor;

		/// <summary>
		/// These initializers only set the values of a newly created asset; values saved in the
		/// asset override them.
		/// </summary>
		[SerializeField] private Color  horizonFogColor    = Color.grey;
		/// <summary>
		/// Euler angles in degrees, with X, Y and Z as rotations around those axes.
		/// </summary>
		[SerializeField] private Vector3 lightDirectionEuler = new Vector3(0, 90, 0);
		[SerializeField] private Color   lightColor        = Color.grey;
		[SerializeField] private float   lightIntensity    = 2.0f;
		[SerializeField] private Color   ambientColor      = Color.grey;

		[SerializeField] private float shadowStrength01 = 1.0f;

		[SerializeField] private Color skyColorInClearWeather = Color.grey;
		[SerializeField] private Vector3 sunDirectionEuler = Vector3.zero;
		[SerializeField] private Vector3 moonDirectionEuler = Vector3.zero;
		[SerializeField] private float seaSpecularModifier = 2f;

		public Material Material => material;

		public Vector3 LightDirectionEuler => lightDirectionEuler;
		
		public Vector3 SunDirectionEuler => sunDirectionEuler;
		
		public Vector3 MoonDirectionEuler => moonDirectionEuler;

		public Color LightColor => lightColor;

		public float LightIntensity => lightIntensity;

		public bool IsUseLensFlare => isUseLensFlare;

		public Color AmbientColor => ambientColor;

		public Color SkyColorInClearWeather => skyColorInClearWeather;

		public Color HorizonFogColor => horizonFogColor;

		/// <summary>
		/// Clamps on every read while the stored value stays as entered: 1.5 returns 1, and -0.2
		/// returns 0.
		/// </summary>
		public float ShadowStrength01 => Mathf.Clamp01(shadowStrength01);

		public PostProcessingProfile PostProProfile => postProProfile;
		
		public Color SeaShallowColor => seaShallowColor;
		
		public Color SeaDeepColor => seaDeepColor;

		public float SeaSpecularModifier => seaSpecularModifier;
	}
}
