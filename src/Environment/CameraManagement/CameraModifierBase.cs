/*
 * Serves as the base for components that adjust whichever environment camera is current, through
 * the AddCamera, RemoveCamera and OnCameraPreRender hooks. While enabled, it subscribes to the
 * camera manager's events and applies itself to the current camera. On disable it unsubscribes and
 * removes itself. It only runs when the game's Spec is at least minimumSpecForEnable, which is
 * checked in Start and again each time the manager raises OnReenable.
 */
using VELBEVEX;
using UnityEngine;

namespace Marine.Environment.CameraManagement
{
	public class CameraModifierBase : MonoBehaviour
	{
		[SerializeField] private Spec minimumSpecForEnable = Spec.High;

		/// <summary>
		/// Holds OnEnable back until Start has run, so the manager's events are subscribed once,
		/// after the first quality check.
		/// </summary>
		private bool didStart;

		protected void Start()
		{
			SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.OnReenable += CheckQualitySettings;
            CheckQualitySettings();
			didStart = true;
			// If CheckQualitySettings disabled the component, this call is skipped.
			// Disabling inside Start does not run OnDisable, because OnEnable had returned early.
			if(enabled)
			{
				OnEnable();
			}
		}

		protected virtual void OnEnable()
		{
			if(!didStart)
            {
                return;
            }

			var manager = SingletonMonoBehaviour<EnvironmentCameraManager>.Instance;
			manager.CameraEnabled += AddCamera;
			manager.CameraDisabled += RemoveCamera;
			manager.CameraWillRender += OnCameraPreRender;

			var camera = manager.CurrentCamera;
			if(camera) {
				AddCamera(camera);
			}
		}

		/// <summary>
		/// Also runs when CheckQualitySettings turns the component off after Start, detaching it
		/// from the current camera.
		/// </summary>
		protected virtual void OnDisable()
		{
			var manager = SingletonMonoBehaviour<EnvironmentCameraManager>.Instance;
			manager.CameraEnabled -= AddCamera;
			manager.CameraDisabled -= RemoveCamera;
			manager.CameraWillRender -= OnCameraPreRender;

			var camera = manager.CurrentCamera;
			if(camera)
            {
                RemoveCamera(camera);
            }
		}

		private void OnDestroy()
		{
			// The manager may be destroyed first, with its scene; then there is nothing to remove.
			var manager = SingletonMonoBehaviour<EnvironmentCameraManager>.Instance;
			if(didStart && manager != null)
			{
				manager.OnReenable -= CheckQualitySettings;
			}
		}

		protected virtual void AddCamera(EnvironmentCamera cam)
		{
		}

		protected virtual void RemoveCamera(EnvironmentCamera cam)
		{
		}

		protected virtual void OnCameraPreRender(EnvironmentCamera cam)
		{
		}

		private void CheckQualitySettings()
		{
			var spec = SingletonMonoBehaviour<GameManager>.Instance.Spec;
			// Spec values are compared in enum order. Changing enabled here makes Unity call
			// OnEnable or OnDisable, so a spec change reported through OnReenable attaches or
			// detaches the modifier.
			this.enabled = minimumSpecForEnable <= spec;
		}
	}
}
