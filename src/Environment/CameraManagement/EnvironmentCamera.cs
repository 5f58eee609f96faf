/*
 * Registers this camera with EnvironmentCameraManager as the current camera when it is enabled
 * during play, and reports it when disabled. Each render of this camera is passed to the manager,
 * which forwards it to the camera modifiers. Post-processing runs on every Spec except Low.
 */
using VELBEVEX;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace Marine.Environment.CameraManagement {
    [ExecuteInEditMode]
	public class EnvironmentCamera : MonoBehaviour {
        private bool didStart;

        /// <summary>
        /// Overwrites the externally required depth flags, so true requests only Depth and false
        /// clears them all.
        /// </summary>
        public void SetDepth(bool isDrawDepth) {
            var ppb = GetComponent<PostProcessingBehaviour>();
            var depth = isDrawDepth ? DepthTextureMode.Depth : DepthTextureMode.None;
            ppb.ExternalRequiredModeFlags = depth;
        }

        void Start() {
            didStart = true;
            OnEnable();
        }

        void OnEnable() {
        	// In edit mode, depth is always requested and the manager is not involved.
        	if(!Application.isPlaying)
        	{
        		SetDepth(true);
        		return;
        	}

            // OnEnable runs before Start, and Start calls it again once didStart is set.
            if(!didStart)
            	return;

            var ppb = GetComponent<PostProcessingBehaviour>();
            ppb.enabled = SingletonMonoBehaviour<GameManager>.Instance.Spec != Spec.Low;

            if(!SingletonMonoBehaviour<EnvironmentCameraManager>.Instance)
            {
                Debug.LogWarning("No EnvironmentManager!");
                return;
            }
            SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.OnCameraEnable(this);
        }

        void OnPreRender()
        {
            if (SingletonMonoBehaviour<EnvironmentCameraManager>.Instance)
            {
                SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.OnCameraWillRender(this);
            }
        }

        void OnDisable() {
            if (SingletonMonoBehaviour<EnvironmentCameraManager>.Instance)
            {
                SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.OnCameraDisable(this);
            }
        }
    }
}
