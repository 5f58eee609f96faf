/*
 * Holds one weather setup as a ScriptableObject asset. Its values are set in the Unity inspector
 * and other code can only read them, through getter properties, so nothing at runtime changes a
 * preset through this type.
 */
using UnityEngine;
using System;
using VELBEVEX;

namespace Marine.Environment.Weather {
	public class WeatherPreset : ScriptableObject {
		/// <summary>
		/// The modifier and clarity fields default to 1, wind to (1,1), fog to Unity's grey and
		/// allowSpecular to true, while cloudCover01 and allowLensFlare start at the C# defaults of
		/// 0 and false.
		/// </summary>
		[SerializeField]	float cloudCover01;
		[SerializeField]	WeatherParticleType particleType;
		[SerializeField]	bool allowLensFlare;
		[SerializeField]	float visibilityModifier01 = 1.0f;
		[SerializeField]	Vector2 windVector = Vector2.one;
		[SerializeField]	Color fogColor = Color.grey;
		[SerializeField]	float seaReflectionClarity = 1.0f;
		[SerializeField]	float shadowStrengthModifier = 1.0f;
		[SerializeField]	bool allowSpecular = true;
		[SerializeField]	float lightIntensityModifier = 1.0f;

		public float VisibilityModifier01 { get { return visibilityModifier01;} }
		public float CloudCover01 { get { return cloudCover01;} }
		public Vector2 WindVector { get { return windVector;}}
		public Color FogColor { get { return fogColor;} }
		public float SeaReflectionClarity { get { return seaReflectionClarity;} }
		public WeatherParticleType ParticleType { get {return particleType;} }
		public bool AllowLensFlare { get{ return allowLensFlare; } }
		public float ShadowStrengthModifier { get {return shadowStrengthModifier;} }
		public bool AllowSpecular { get { return allowSpecular; } }
		public float LightIntensityModifier { get { return lightIntensityModifier; } }


	}
}
