/*
 * Puts a chosen post-processing profile on the current environment camera's
 * PostProcessingBehaviour, and clears it to null when the camera is removed or this modifier is
 * disabled.
 */
using UnityEngine.PostProcessing;

namespace Marine.Environment.CameraManagement {
    public class CameraPostProcessProfileManager : CameraModifierBase {

        PostProcessingProfile currentProfile;

        /// <summary>
        /// The profile is always remembered. It is applied now only if this modifier is enabled and
        /// a camera is current; otherwise AddCamera applies it later.
        /// </summary>
        public void SetCurrentActiveProfile(PostProcessingProfile profile) {
            currentProfile = profile;
            if(enabled && SingletonMonoBehaviour<EnvironmentCameraManager>.Instance && SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.CurrentCamera != null) {
                SetProfile(SingletonMonoBehaviour<EnvironmentCameraManager>.Instance.CurrentCamera, currentProfile);
            }
        }

        protected override void AddCamera(EnvironmentCamera cam) {
            base.AddCamera(cam);
            SetProfile(cam, currentProfile);
        }

        protected override void RemoveCamera(EnvironmentCamera cam) {
            base.RemoveCamera(cam);
            SetProfile(cam, null);
        }

        private void SetProfile(EnvironmentCamera cam, PostProcessingProfile profile) {
            var behaviour = cam.GetComponent<PostProcessingBehaviour>();

            behaviour.profile = profile;
        }
    }
}
