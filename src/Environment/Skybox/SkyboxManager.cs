/*
 * Picks a skybox asset for a time of day and loads it asynchronously. It then installs a copy of
 * the asset's material as the scene skybox and raises SkyboxChanged with the loaded info and a new
 * SkyboxView. CurrentTime changes at once, before the load completes, and if loads overlap, the
 * last one to finish sets the skybox.
 */
using System;
using Marine.Skybox;
using Marine.Tools.Skybox;
using UniRx;
using UnityEngine;
using VELBEVEX.AssetBundle;

namespace Marine.Environment.Skybox
{
	public class SkyboxManager : MonoBehaviour
	{
		SkyboxInfo skyboxInfo;

		public event Action<SkyboxInfo, SkyboxView> SkyboxChanged = (a, b) => { };

		public SkyboxTime CurrentTime { get; private set; }
		public SkyboxView CurrentSkybox { get; private set; }

		public void LoadSkyboxForTime(SkyboxTime time)
		{
			CurrentTime = time;
			var skyboxName = string.Empty;
			switch (time) {
				case SkyboxTime.Morning:
					skyboxName = "Skyboxes/Skybox001";
					break;
				case SkyboxTime.Daytime:
					skyboxName = "Skyboxes/Skybox002";
					break;
				case SkyboxTime.Evening:
					skyboxName = "Skyboxes/Skybox003";
					break;
				case SkyboxTime.Night:
					skyboxName = "Skyboxes/Skybox004";
					break;
				default:
					// The name stays empty in this case, and the load below is still requested
					// with it.
					Debug.LogError("Unknown SkyboxTime: " + time);
					break;
			}
			AssetLoader.LoadAsObservable<SkyboxInfo>(skyboxName, "SkyboxInfo")
				.Subscribe(OnLoadCompleteSuccess, OnLoadError);
		}

		void OnLoadCompleteSuccess (SkyboxInfo loadedSkyboxInfo)
		{
			skyboxInfo = loadedSkyboxInfo;
			var skyboxMaterial = Instantiate(skyboxInfo.Material);
			var info = skyboxMaterial.shader.name;

			// Replaces the copied material's shader with whatever Shader.Find returns for the same
			// shader name.
			skyboxMaterial.shader = Shader.Find(info);
			RenderSettings.skybox = skyboxMaterial;
			var view = new SkyboxView(skyboxMaterial);
			CurrentSkybox = view;
			SkyboxChanged(skyboxInfo, view);
		}

		void OnLoadError (Exception e)
		{
			Debug.LogError(e);
		}
	}
}
