using UnityEngine;

namespace Marine.Environment.Sea
{
    public class SeaDebugView : MonoBehaviour
    {
        [SerializeField]
        private Material displayMaterial;
        [SerializeField]
        private SeaSurfaceSimulator simulator;
        [SerializeField]
        private Transform focus;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            if (simulator)
            {
                // Unsubscribing first keeps repeated Init calls from OnValidate from adding
                // duplicate handlers.
                simulator.SeaModelUpdated -= OnSeaModelUpdated;
                simulator.SeaModelUpdated += OnSeaModelUpdated;
                simulator.SetSimulateWaves(true);
            }
            else
            {
                Debug.LogWarning("No sea model!");
            }

            // We need a bayer depth texture, so set it here
            Camera.main.depthTextureMode = DepthTextureMode.Depth;
            if (focus)
            {
                // Runs even when simulator is missing, so a focus with no simulator throws here
                // after the warning.
                simulator.SetFocus(focus);
            }
        }

        private void OnValidate()
        {
            // OnValidate also fires in the editor outside play mode, where the simulator must not
            // be touched.
            if (!Application.isPlaying)
            {
                return;
            }
            Init();
        }

        void Update()
        {
            if (CheckInput())
            {
                SpawnExplosion();
            }
            UpdatePos();
        }

        private bool CheckInput()
        {
            // Allow the user to spawn explosions in the water on screen touch or mouse click
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    return true;
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                return true;
            }
            return false;
        }

        private void SpawnExplosion()
        {
            // Explosions are always placed at the world origin with a fixed size, regardless of
            // where the tap was.
            simulator.AddExplosion(Vector3.zero, 30f);
        }

        private void UpdatePos()
        {
            // Move this object along with the simulator to show the current pattern in use
            if (focus)
            {
                Vector3 v = focus.position;
                // Raised 2 units above the focus so the debug display sits over the water surface.
                v.y += 2f;
                transform.position = v;
            }
        }

        // Every time the simulator updates the texture, set the display texture here
        private void OnSeaModelUpdated()
        {
            // The material is only refreshed through this event, so nothing is shown until the
            // simulator first updates.
            displayMaterial.mainTexture = simulator.CurrentTexture;
        }
    }
}
