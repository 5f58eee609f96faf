/*
 * Applies the current fog kind to the global RenderSettings every frame, so color changes made
 * through the properties take effect on the next Update. Battle fog is exponential and uses the
 * horizon color; underwater fog is linear and uses the underwater color.
 */
using UnityEngine;

namespace Marine.Environment.Fog
{
    public class FogManager : MonoBehaviour
    {
        private Marine.Fog.FogKind currentFog;

        public Color HorizonFogColor { get; set; }

        public Color UnderwaterFogColor { get; set; }

        public void SetFog(Marine.Fog.FogKind kind) {
            this.currentFog = kind;
        }

        private void Update()
        {
            switch (this.currentFog) {
                case Marine.Fog.FogKind.Battle:
                    // Camera.main must exist here, since its transform is read before the call.
                    this.BattleFog(Camera.main.transform);
                    break;
                case Marine.Fog.FogKind.Underwater:
                    this.UnderwaterFog();
                    break;
                default:
                    Debug.LogError("Unknown FogKind: " + this.currentFog);
                    break;
            }
        }

        private void BattleFog(Transform cameraTr)
        {
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Exponential;
            RenderSettings.fogColor = this.HorizonFogColor;
            RenderSettings.fogDensity = 0.0015f;
        }

        private void UnderwaterFog()
        {
            RenderSettings.fog = true;
            RenderSettings.fogMode = FogMode.Linear;
            RenderSettings.fogColor = this.UnderwaterFogColor;
            // Starting below zero puts fog right at the camera. At distance 0, linear fog gives
            // (40 - 0) / (40 + 20) ≈ 0.67 visibility, so the view is already one third fog color.
            RenderSettings.fogStartDistance = -20;
            RenderSettings.fogEndDistance = 40;
        }
    }
}
