/*
 * Controls the scene's directional light, ambient color and optional lens flare. SetLight
 * remembers the shadow type it chose, so shadows can be hidden and later restored. The lens flare
 * shows only when it is allowed and the scene is not underwater.
 */
using UnityEngine;
using Marine.Weather;

namespace Marine.Environment.Light
{
	[ExecuteInEditMode]
	public class LightManager : MonoBehaviour
	{
		[SerializeField] private UnityEngine.Light targetLight;
		[SerializeField, Header("レンズフレア")] UnityEngine.LensFlare lensFlare;

		private bool isLensFlareAllowed;
		private UnityEngine.LightShadows lightShadows;
		
		public void SetLight(Color lightColor, float intensity, Vector3 eulerRotation, float shadowStrength01) {
			// Shadows are Hard only above strength 0.05; a strength of 0.03 gives None.
			this.lightShadows = shadowStrength01 > 0.05f ? UnityEngine.LightShadows.Hard : UnityEngine.LightShadows.None;
			this.targetLight.color = lightColor;
			this.targetLight.intensity = intensity;
			this.targetLight.transform.localRotation = Quaternion.Euler(eulerRotation);
			this.targetLight.shadowStrength = shadowStrength01;
			this.targetLight.shadows = lightShadows;
		}

		public void SetAmbientLightColor(Color lightColor) {
			RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Flat;
			RenderSettings.ambientLight = lightColor;
		}

		public void SetLensFlareAllowed(bool isAllowed) {
			this.isLensFlareAllowed = isAllowed;
			this.SetLensFlareActive(isAllowed);
		}

		public void SetHideShadows(bool isHide) {
			// Showing shadows restores the type chosen by the last SetLight, which may be None.
			this.targetLight.shadows = (isHide) ? UnityEngine.LightShadows.None : this.lightShadows;
		}

		public void SetDirectionalLightActive(bool isActive) {
			this.targetLight.enabled = isActive;
		}

		public void SetIsUnderwaterLights(bool isUnderwater) {
			this.SetLensFlareActive(this.isLensFlareAllowed && !isUnderwater);
			this.SetDirectionalLightActive(!isUnderwater);
		}

		public void SetLensFlareActive(bool isActive) {
			// The lens flare reference is optional, so this is skipped when none is assigned.
			if(this.lensFlare != null)
				this.lensFlare.enabled = isActive;
		}
	}
}
