/*
 * Stores a prefab with every distinct material used by the MeshRenderers on it and its
 * descendants, as a Unity asset. Initialize fills both fields, and ShipName reads the prefab's
 * name, so it needs Initialize or a serialized prefab first.
 */
namespace Marine.Ship
{
    using System.Linq;
    using Unity.Linq;
    using UnityEngine;


    public class MeshAssetInfo : ScriptableObject
    {
        [SerializeField] GameObject prefab;

        [SerializeField] Material[] materialArray;


        public const string DefaultAssetName = "MeshAssetInfo";


        public string ShipName
        {
            get
            {
                return this.prefab.name;
            }
        }

        public GameObject Prefab
        {
            get
            {
                return this.prefab;
            }
        }

        public Material[] MaterialArray
        {
            get
            {
                return this.materialArray;
            }
        }

        public void Initialize(GameObject prefab)
        {
            this.prefab = prefab;

            // Null renderers and empty material slots are skipped, and Distinct keeps a single
            // entry for a material shared by several slots or renderers.
            this.materialArray =
                prefab
                .DescendantsAndSelf()
                .OfComponent<MeshRenderer>()
                .Where(mr => mr != null)
                .SelectMany(mr => mr.sharedMaterials)
                .Where(m => m != null)
                .Distinct()
                .ToArray();
        }
    }
}
