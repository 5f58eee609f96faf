/*
 * Replaces materials throughout a GameObject hierarchy. It collects the MeshRenderer on the object
 * and on every descendant, then swaps each material slot for the material mapped to that slot's
 * current material name. Slot order and count stay the same: slots named "Hull" and "Deck" with a
 * map {"Hull"→A, "Deck"→B} become [A, B]. The Material-keyed overload first converts its map to
 * name keys.
 */
using System.Linq;
using Unity.Linq;
using UnityEngine;

namespace Marine.Tools
{
	public static class MaterialReplacer
	{
		public static void ReplaceMaterialsRecursive(GameObject targetObject, System.Collections.Generic.Dictionary<Material, Material> replacement)
		{
			// ToDictionary throws ArgumentException if two key materials share a name, and a null
			// key throws when its name is read.
			var nameBasedDic = replacement.ToDictionary(kv => kv.Key.name, kv => kv.Value);

			ReplaceMaterialsRecursive(targetObject, nameBasedDic);
		}

		/// <summary>
		/// Goes straight to the runtime variant, which writes through renderer.materials.
		/// </summary>
		public static void ReplaceMaterialsRecursive(GameObject targetObject, System.Collections.Generic.Dictionary<string, Material> replacement)
		{
			ReplaceMaterialsRecursiveRuntime(targetObject, replacement);
		}

		private static void ReplaceMaterialsRecursiveRuntime(GameObject targetObject, System.Collections.Generic.Dictionary<string, Material> replacement)
		{
			// OfType<MeshRenderer>を取得
			var copyTargetRenderers = targetObject
				                         .DescendantsAndSelf()
				                         .OfComponent<MeshRenderer>();

			// 取得したRendererの持つ全てのMaterialを置き換え
			foreach (var copyTargetRenderer in copyTargetRenderers)
			{
				// The indexer throws KeyNotFoundException for any slot whose material name is
				// missing from the map, and a null slot throws when its name is read, so the map
				// must cover every material in the hierarchy.
				var materials = copyTargetRenderer.sharedMaterials
				                                  .Select((m, i) => new {Material = m, Index = i})
				                                  .Select(baseMaterial => replacement[ baseMaterial.Material.name ])
				                                  .ToArray();

				copyTargetRenderer.materials = materials;
			}
		}

		private static void ReplaceMaterialsRecursiveEditor(GameObject targetObject, System.Collections.Generic.Dictionary<string, Material> replacement)
		{
			// OfType<MeshRenderer>を取得
			var copyTargetRenderers = targetObject
				                         .DescendantsAndSelf()
				                         .OfComponent<MeshRenderer>();

			// 取得したRendererの持つ全てのMaterialを置き換え
			foreach (var copyTargetRenderer in copyTargetRenderers)
			{
				var materials = copyTargetRenderer.sharedMaterials.Select((m, i) => new { Material = m, Index = i })
				                                  .Select(item => copyTargetRenderer.sharedMaterials[ item.Index ] =
					                                  replacement[ item.Material.name ])
				                                  .ToArray();

				// Writes the result back through sharedMaterials, where the runtime variant uses
				// materials.
				copyTargetRenderer.sharedMaterials = materials;
			}
		}
	}
}
