/*
 * Offers a static ReattachMaterial entry point whose body does nothing.
 */
namespace Marine
{
    using UnityEngine;

    public class MaterialAttacher : MonoBehaviour
    {
        public static void ReattachMaterial(Material material, bool preserveMaterialRenderQueue)
        {
        }
    }
}
