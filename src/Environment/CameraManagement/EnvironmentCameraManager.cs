/*
 * Tracks a single current environment camera and passes its enable, disable and pre-render
 * notifications on as events to the camera modifiers. Each event starts with an empty handler, so
 * it can be invoked with no subscribers and without a null check.
 */
using System;
using UnityEngine;

namespace Marine.Environment.CameraManagement
{
	public class EnvironmentCameraManager : SingletonMonoBehaviour<EnvironmentCameraManager>
	{
		public event System.Action<EnvironmentCamera> CameraEnabled = (a) => { };
		public event System.Action<EnvironmentCamera> CameraDisabled = (a) => { };
		public event System.Action<EnvironmentCamera> CameraWillRender = (a) => {};

		public event System.Action OnReenable = () => {};
		
		public EnvironmentCamera CurrentCamera { get; private set; }
		
		public void OnCameraEnable (EnvironmentCamera cam)
        {
            // A second camera replaces the first after this warning, and the first is not reported
            // through CameraDisabled.
            if(this.CurrentCamera != null) {
                Debug.LogWarning("Previous environment camera still active!");
            }

			this.CurrentCamera = cam;
            this.CameraEnabled(cam);
        }

        public void OnCameraWillRender (EnvironmentCamera cam)
        {
        	this.CameraWillRender(cam);
        }

        public void OnCameraDisable (EnvironmentCamera cam)
        {
        	this.CurrentCamera = null;
            this.CameraDisabled(cam);
        }

        void OnEnable()
        {
        	// Lets modifiers re-run their quality check whenever this manager is re-enabled.
        	OnReenable();
        }
	}
}
