// Stand-in for the engine's IMeshModifier (UnityEngine.UI): a component that rewrites its Graphic's mesh
// after the Graphic has built it.
namespace UnityEngine.UI
{
	public interface IMeshModifier
	{
		void ModifyMesh(VertexHelper verts);
	}
}
