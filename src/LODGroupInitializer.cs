/*
 * Fills the LOD levels of this object's LODGroup from given roots: root i supplies every
 * MeshRenderer and particle system renderer under it, itself included, to LOD i.
 */
using System.Linq;
using Unity.Linq;
using UnityEngine;

namespace Marine
{
	[RequireComponent(typeof(LODGroup))]
	public class LODGroupInitializer:MonoBehaviour
	{
		public void RegisterTransforms(Transform[] rootObjectTransforms)
		{
			var lodGroup = GetComponent<LODGroup>();
			var lods = lodGroup.GetLODs();
			// The array must not be longer than the LOD list, or indexing lods throws; LODs past
			// its length keep their renderers.
			for(int i = 0; i<rootObjectTransforms.Length; i++)
			{
				var rootTransform = rootObjectTransforms[i];
				var meshRenderers = rootTransform.gameObject.DescendantsAndSelf().OfComponent<MeshRenderer>().ToArray();
				var particleRenderers = rootTransform.gameObject.DescendantsAndSelf().OfComponent<ParticleSystem>().Select(ps=>ps.GetComponent<Renderer>()).ToArray();
				lods[i].renderers = meshRenderers.Concat(particleRenderers).ToArray();
			}
			lodGroup.SetLODs(lods);
		}
	}
}
