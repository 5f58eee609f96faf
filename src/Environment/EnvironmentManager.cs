/*
 * Coordinates the sea, skybox, field, fog, light and weather managers for one scene setup. Setup
 * stores time, weather and field, starts the skybox and field loads, and sets the above-water
 * look. The skybox and field report back through events, and LoadCompletedEvent fires once both
 * have arrived. When the skybox changes, the horizon fog color is derived from the sky and the
 * weather and given to both the skybox view and the fog manager.
 */
using System;
using UnityEngine;
using Marine.Environment.Fog;
using Marine.Environment.Weather;
using Marine.Environment.Skybox;
using Marine.Skybox;
using Marine.UnderwaterCutScene;
using Marine.Weather;
using Marine.Environment.Field;
using Marine.Tools.Skybox;
using Marine.Environment.Sea;
using Marine.Environment.Light;

namespace Marine.Environment
{
	[RequireComponent(typeof(SkyboxManager))]
	public class EnvironmentManager : SingletonMonoBehaviour<EnvironmentManager> {
		#region Inspector

		[SerializeField] private WeatherManager weatherManager;
		[SerializeField] private SkyboxManager skyboxManager;
		[SerializeField] private LightManager lightManager;
		[SerializeField] private FogManager fogManager;
		[SerializeField] private SeaInstanceManager seaManager;
		[SerializeField] private FieldManager fieldManager;

		#endregion

		public event System.Action LoadCompletedEvent = () => { };

		#region MonoBehaviour

		protected override void Awake () {
			base.Awake();
			// Subscribed in Awake so that callbacks from any Setup are caught. OnDestroy checks
			// for null because the sub-managers may already be destroyed.
			this.skyboxManager.SkyboxChanged += this.OnSkyboxChanged;
			this.fieldManager.BattleFieldChanged += OnBattleFieldChanged;
		}

		protected override void OnDestroy () {
			base.OnDestroy();
			if (this.skyboxManager != null) {
				this.skyboxManager.SkyboxChanged -= this.OnSkyboxChanged;
			}
			if (this.fieldManager != null) {
				this.fieldManager.BattleFieldChanged -= this.OnBattleFieldChanged;
			}
		}
		#endregion

		#region Field
		private Marine.Skybox.SkyboxTime time = Marine.Skybox.SkyboxTime.Morning;
		private Marine.Weather.WeatherKind weather = Marine.Weather.WeatherKind.Sunny;

		public Marine.Weather.WeatherKind CurrentWeather => this.weather;
		public Marine.Skybox.SkyboxTime CurrentTime => this.time;
	    public Marine.Environment.Field.FieldType CurrentField { get; private set; }

	    private bool fieldReady;
		private bool skyboxReady;

		public void Setup(Marine.Skybox.SkyboxTime time, Marine.Weather.WeatherKind weather, Marine.Environment.Field.FieldType field = Marine.Environment.Field.FieldType.Ocean) {
		    // Both flags are cleared so LoadCompletedEvent waits for this load's callbacks. For
		    // FieldType.Ocean, the field callback arrives synchronously inside LoadField.
		    this.fieldReady = this.skyboxReady = false;
			this.time = time;
			this.weather = weather;
			CurrentField = field;
            
			seaManager.CreateSeaInstance();
			this.skyboxManager.LoadSkyboxForTime(this.time);
			this.fogManager.UnderwaterFogColor = UnderwaterCutSceneManager.Instance.GetFogColor(time);
			// Every setup starts above water, which also reactivates the weather object.
			this.SetUnderwaterMode(false);

			fieldManager.LoadField(field, weather);
		}

		public void SetWeatherActive(bool active) {
			this.weatherManager.gameObject.SetActive(active);
		}

		public void SetUnderwaterMode(bool isUnderwater) {

			var fogType = isUnderwater ? Marine.Fog.FogKind.Underwater :  Marine.Fog.FogKind.Battle;
			this.fogManager.SetFog(fogType);

			this.lightManager.SetIsUnderwaterLights(isUnderwater);

			this.SetWeatherActive(!isUnderwater);
		}

		public void SetFocus(Transform focusedObject, bool isCloseUp=false) {
			// A close-up restores the light's configured shadows, and any other focus hides them.
			seaManager.SetCloseUp(isCloseUp);
			seaManager.SetFocus(focusedObject);
			lightManager.SetHideShadows(!isCloseUp);
		}

		public void AddExplosion(Vector3 worldPos, float groundSizeInMetres) {
			seaManager.AddExplosionEffect(worldPos, groundSizeInMetres);
		}

		public bool IsNight()
		{
			// Reads the time from the skybox manager rather than the time given to Setup.
			return this.skyboxManager.CurrentTime == Marine.Skybox.SkyboxTime.Night;
		}

		private void OnSkyboxChanged(SkyboxInfo skyboxInfo, SkyboxView skyboxView)
		{
			this.weatherManager.SetWeather(skyboxInfo, this.weather, skyboxView, seaManager.SeaView);

			Color horizonColor = skyboxView.HorizonColor;
			Color weatherColor =  this.weatherManager.WeatherFogColor;
			// At night both colors gain 0.2 blue, and the weather color, alpha included, is scaled
			// by 0.6, which lowers its blend weight. A weather alpha of 0.5 becomes 0.3, so the
			// blend is 30% weather and 70% horizon.
			if (this.IsNight())
			{
				horizonColor.b += 0.2f;
				weatherColor.b += 0.2f;
				weatherColor *= 0.6f;
			}
			Color targetFogColor = weatherColor * weatherColor.a + horizonColor * (1f - weatherColor.a);
			// Night also halves the blended color but keeps its alpha.
			if (this.IsNight())
			{
				var a = targetFogColor.a;
				targetFogColor *= 0.5f;
				targetFogColor.a = a;
			}
			skyboxView.HorizonColor = targetFogColor;
			this.fogManager.HorizonFogColor = targetFogColor;

			// Fields other than the ocean hide shadows once the skybox is applied.
			if(this.CurrentField != Marine.Environment.Field.FieldType.Ocean) {
				lightManager.SetHideShadows(true);
			}

		    this.skyboxReady = true;
            CheckLoadingFinished();
		}
		
		private void OnBattleFieldChanged() {
		    this.fieldReady = true;
            CheckLoadingFinished();
		}

		void CheckLoadingFinished() {
		    // Once both flags are set, any later SkyboxChanged or BattleFieldChanged raises
		    // LoadCompletedEvent again until the next Setup clears the flags.
		    if (this.skyboxReady && this.fieldReady) {
		        this.LoadCompletedEvent.Invoke();
		    }
		}
		#endregion
	}
}
