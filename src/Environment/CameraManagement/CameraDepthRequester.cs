/*
 * Turns depth texture rendering on for the current environment camera while this modifier is
 * attached to it, and off again when it is removed.
 */
using UnityEngine;

namespace Marine.Environment.CameraManagement {
    public class CameraDepthRequester : CameraModifierBase {

        protected override void AddCamera(EnvironmentCamera cam) {
            base.AddCamera(cam);
            cam.SetDepth(true);
        }

        protected override void RemoveCamera(EnvironmentCamera cam) {
            base.RemoveCamera(cam);
            cam.SetDepth(false);
        }
    }
}
