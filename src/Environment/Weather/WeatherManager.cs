/*
 * Applies a chosen weather kind to the scene by picking one of four serialized presets and
 * combining it with time-of-day sky info. The sky info and preset values are pushed into the light
 * manager, skybox view, sea view and post-processing. Any rain or snow object is swapped, and the
 * kind is recorded. SetWeather is the entry point and runs ApplyWeather before storing the kind
 * and updating the presenter. Each frame, Update keeps a live rain object near the main camera.
 */
using UnityEngine;
using Marine.Environment.CameraManagement;
using Marine.Tools.Skybox;
using Marine.Weather;
using Marine.Environment.Sea;
using Marine.Environment.Skybox;
using Marine.Skybox;
using Marine.Environment.Light;

namespace Marine.Environment.Weather
{
    /// <summary>
    /// Unity adds a SkyboxManager automatically when this component is added to a GameObject that
    /// lacks one.
    /// </summary>
    [RequireComponent(typeof(SkyboxManager))]
    public class WeatherManager : MonoBehaviour
    {
        //	PUBLIC 
        public Rain RainInstance { get; private set; }
        /// <summary>
        /// Update reads this value every frame, so a change takes effect on the next frame.
        /// </summary>
        public float RainRandomness
        {
            get { return rainRandomness; }
            set { rainRandomness = value; }
        }
        public float RainDistance
        {
            get { return rainDistance; }
            set { rainDistance = value; }
        }
        public WeatherKind CurrentWeather
        {
            get { return currentWeather; }
        }
        /// <summary>
        /// Holds its default until the first SetWeather call, then keeps the fog color of the last
        /// applied preset.
        /// </summary>
        public Color WeatherFogColor
        {
            get;
            private set;
        }

        /// <summary>
        /// The preset is looked up from the kind and applied first; only then are the recorded kind
        /// and the presenter text updated.
        /// </summary>
        public void SetWeather(SkyboxInfo skyInfo, WeatherKind kind, SkyboxView skyboxView, SeaView seaView)
        {
            WeatherPreset preset = GetPresetForType(kind);
            ApplyWeather(preset, skyInfo, skyboxView, seaView);
            currentWeather = kind;
            weatherPresenter.SetWeatherText(kind);
        }

        /// <summary>
        /// Deactivating the GameObject stops Update, so rain stops following the camera. Spawned
        /// rain or snow is parented here and is hidden with it.
        /// </summary>
        public void SetActive(bool active)
        {
            this.gameObject.SetActive(active);
        }

        //	SERIALIZE 
        [SerializeField]
        private WeatherPresenter weatherPresenter;

        [SerializeField]
        private CameraPostProcessProfileManager postProManager;
        [SerializeField]
        private UnityEngine.Light directionalLight;
        [SerializeField]
        private LightManager lightManager;
        [SerializeField]
        private float rainRandomness = 3.0f;
        [SerializeField]
        private float rainDistance = 3.0f;
        [SerializeField]
        private Rain rainPrefab;
        [SerializeField]
        private GameObject snowPrefab;
        [SerializeField]
        private WeatherPreset clearSkysPreset;
        [SerializeField]
        private WeatherPreset rainPreset;
        [SerializeField]
        private WeatherPreset snowPreset;
        [SerializeField]
        private WeatherPreset cloudyPreset;

        //	PRIVATE 
        private WeatherKind currentWeather;
        private GameObject snowInstance;
        private SkyboxTime currentTime;

        private void ApplyWeather(WeatherPreset preset, SkyboxInfo presetInfo, SkyboxView skyboxView, SeaView seaView)
        {
            // Sky info values are applied first; some of them are adjusted by preset values
            // further down.
            lightManager.SetLight(presetInfo.LightColor, presetInfo.LightIntensity, presetInfo.LightDirectionEuler, presetInfo.ShadowStrength01);
            lightManager.SetLensFlareAllowed(presetInfo.IsUseLensFlare);
            lightManager.SetAmbientLightColor(presetInfo.AmbientColor);
            skyboxView.HorizonColor = presetInfo.HorizonFogColor;
            skyboxView.SetSunAndMoonDirections(presetInfo.SunDirectionEuler, presetInfo.MoonDirectionEuler);
            seaView.SetSpecularMultiplier(presetInfo.SeaSpecularModifier);
            SetupParticles(preset.ParticleType);
            seaView.SetSeaBaseColors(presetInfo.SeaDeepColor, presetInfo.SeaShallowColor);
            // This scales whatever intensity the light holds at this point, so it depends on the
            // value present after the light setup above. For example, a modifier of 0.5 on an
            // intensity of 1.2 gives 0.6.
            directionalLight.intensity *= preset.LightIntensityModifier;
            directionalLight.shadowStrength *= preset.ShadowStrengthModifier;
            // The sky info sets lens flare first, and the preset can only switch it off here,
            // never back on.
            if (!preset.AllowLensFlare)
            {
                lightManager.SetLensFlareAllowed(false);
            }
            skyboxView.CloudCover01 = preset.CloudCover01;
            skyboxView.Visibility = preset.VisibilityModifier01;
            skyboxView.WindVector = preset.WindVector;
            WeatherFogColor = preset.FogColor;
            // The reflection is 80% clear-sky color and 20% fog color. With black fog and a white
            // sky, each channel comes out at 0.8.
            Color setSeaReflectionCol = Color.Lerp(WeatherFogColor, presetInfo.SkyColorInClearWeather, 0.8f);
            seaView.SetBaseReflectionColor(setSeaReflectionCol);
            seaView.SetSpecularEnabled(preset.AllowSpecular);
            seaView.SetReflectionClarity(preset.SeaReflectionClarity);
            postProManager.SetCurrentActiveProfile(presetInfo.PostProProfile);

        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, but the references are nulled at once, so
        /// Update stops moving the rain immediately.
        /// </summary>
        private void ClearParticles()
        {
            if (RainInstance != null)
            {
                Destroy(RainInstance.gameObject);
                RainInstance = null;
            }
            if (snowInstance != null)
            {
                Destroy(snowInstance.gameObject);
                snowInstance = null;
            }
        }

        private void SetupParticles(WeatherParticleType type)
        {
            // Clearing first ensures at most one rain or snow object exists after any weather
            // change.
            ClearParticles();
            switch (type)
            {
                case WeatherParticleType.None:
                    break;
                case WeatherParticleType.Rain:
                    RainInstance = Instantiate(rainPrefab);
                    RainInstance.transform.SetParent(this.transform);
                    // The rain mesh is initialized only after the instance is created and
                    // parented.
                    RainInstance.RainMesh.Initialize();
                    break;
                case WeatherParticleType.Snow:
                    snowInstance = Instantiate(snowPrefab);
                    snowInstance.transform.SetParent(this.transform);
                    break;
                default:
                    Debug.LogError("Unknown particle type, ignoring");
                    break;
            }
        }

        private WeatherPreset GetPresetForType(WeatherKind kind)
        {
            switch (kind)
            {
                case WeatherKind.Sunny:
                    return clearSkysPreset;
                case WeatherKind.Rain:
                    return rainPreset;
                case WeatherKind.Snow:
                    return snowPreset;
                case WeatherKind.Cloudy:
                    return cloudyPreset;
                // An unrecognized kind logs an error and falls back to the clear-sky preset rather
                // than returning null.
                default:
                    Debug.LogError("Unknown weather kind! Setting to clear skys");
                    return clearSkysPreset;
            }
        }

        private void Update()
        {
            if (RainInstance != null && Camera.main != null)
            {
                Vector3 rainPos = Camera.main.transform.position + (Camera.main.transform.forward * rainDistance);
                // Random.value lies between 0 and 1, so each axis shifts by 0 to rainRandomness,
                // in the positive direction only.
                rainPos += new Vector3(Random.value, Random.value, Random.value) * rainRandomness;

                float minHeight = Camera.main.transform.position.y - 1.0f;
                float maxHeight = Camera.main.transform.position.y + 1.0f;

                // Height stays within one unit of the camera. With the camera at y 10, a computed
                // y of 14 becomes 11.
                rainPos.y = Mathf.Clamp(rainPos.y, minHeight, maxHeight);

                RainInstance.transform.position = rainPos;
            }
        }
    }
}
