using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	/// <summary>
	/// Invisible graphic that only takes raycasts (e.g. a swipe area): it builds no mesh.
	/// </summary>
	public class GraphicCast : Graphic
	{
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
		}
	}
}
