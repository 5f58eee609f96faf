/*
 * Builds the sea for the current quality setting and forwards control calls to it.
 * CreateSeaInstance picks one of three prefabs by GameManager's Spec, instantiates it under this
 * transform, and caches its SeaSurfaceSimulator and SeaView. SetFocus and SetCloseUp store their
 * values, so they can be called before the sea exists and are reapplied each time it is recreated.
 * Calls that need the simulator do nothing, or fall back to moving this transform, when the prefab
 * has none.
 */
using UnityEngine;

namespace Marine.Environment.Sea
{
    public class SeaInstanceManager : MonoBehaviour
    {
        [SerializeField]
        private Transform seaModelPrefabLowSpec;
        [SerializeField]
        private Transform seaModelPrefabMediumSpec;
        [SerializeField]
        private Transform seaModelPrefabHighSpec;


        private Transform instance;
        private SeaSurfaceSimulator surfaceSimulator;
        private Transform focusedObject;
        private bool isCloseUp;

        public SeaView SeaView { get; private set; }

        /// <summary>
        /// True only when the spec is High; IsSimulateWaves uses the same test, so reflections and
        /// wave simulation switch on together.
        /// </summary>
        public static bool IsUsingReflections
        {
            get
            {
                return SingletonMonoBehaviour<GameManager>.Instance.Spec == VELBEVEX.Spec.High;
            }
        }

        public static bool IsSimulateWaves
        {
            get
            {
                return SingletonMonoBehaviour<GameManager>.Instance.Spec == VELBEVEX.Spec.High;
            }
        }

        public void CreateSeaInstance()
        {
            // Calling this again replaces the sea. Destroy only takes effect at the end of the
            // frame, so the reference is cleared by hand.
            if (instance != null)
            {
                Destroy(instance.gameObject);
                instance = null;
            }

            // Always true by this point, because any previous instance was just released.
            if (instance == null)
            {
                // Create an instance and parent it to this transform
                var prefab = GetOptimalSeaModelPrefab();
                instance = Instantiate(prefab, transform);
                instance.localPosition = Vector3.zero;
                surfaceSimulator = instance.GetComponent<SeaSurfaceSimulator>();
                this.SeaView = instance.GetComponent<SeaView>();
                this.SeaView.Init();
                // Reapplies the stored close-up state and focus, so the new instance matches what
                // callers set on the old one.
                SetCloseUp(isCloseUp);
                if (surfaceSimulator)
                {
                    // Waves are only simulated on the High spec.
                    surfaceSimulator.SetSimulateWaves(IsSimulateWaves);
                }
                if (focusedObject != null)
                {
                    SetFocus(focusedObject);
                }
            }
        }

        public void AddExplosionEffect(Vector3 worldSpacePosition, float sizeInMetres)
        {
            if (instance != null && surfaceSimulator != null)
            {
                surfaceSimulator.AddExplosion(worldSpacePosition, sizeInMetres);
            }
        }

        public void SetFocus(Transform t)
        {
            focusedObject = t;
            if (surfaceSimulator != null)
            {
                surfaceSimulator.SetFocus(t);
            }
            else
            {
                // With no simulator, this manager moves itself to the target instead, and the
                // parented sea moves with it.
                transform.position = t.transform.position;
            }
        }

        public void SetCloseUp(bool isCloseUp)
        {
            this.isCloseUp = isCloseUp;

            if (surfaceSimulator)
            {
                surfaceSimulator.SetIsCloseUp(isCloseUp);
            }
        }

        private Transform GetOptimalSeaModelPrefab()
        {
            var spec = SingletonMonoBehaviour<GameManager>.Instance.Spec;

            switch (spec)
            {
                case VELBEVEX.Spec.Low:
                    return this.seaModelPrefabLowSpec;
                case VELBEVEX.Spec.Medium:
                    return this.seaModelPrefabMediumSpec;
                case VELBEVEX.Spec.High:
                    return this.seaModelPrefabHighSpec;
                default:
                    // An unrecognised spec is logged and falls back to the low-spec prefab.
                    Debug.LogError($"Unsupported spec: {spec} {(int) spec}");
                    return this.seaModelPrefabLowSpec;
            }
        }
    }
}
