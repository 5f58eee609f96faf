using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	/// <summary>
	/// Filled radar chart. Corner i lies clockwise from the top (90, 30, 330, ... degrees) at
	/// volumes[i] times half the width and height. SetVolume only stores the value; the mesh is
	/// rebuilt when the graphic is enabled again.
	/// </summary>
	[AddComponentMenu("UI/RadarChart", 101)]
	public class RadarChart : MaskableGraphic
	{
		[SerializeField]
		private float[] volumes = new float[6];

		public void SetVolume(int index, float volume)
		{
			volumes[index] = volume;
		}

		protected override void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();

			float width = rectTransform.sizeDelta.x;
			float height = rectTransform.sizeDelta.y;
			int count = volumes.Length;

			UIVertex v = UIVertex.simpleVert;
			v.color = this.color;

			// 中心
			v.position = Vector2.zero;
			vh.AddVert (v);

			for (int i = 0; i < count; i++)
			{
				float rad = (90f - 360f * i / count) * Mathf.Deg2Rad;
				v.position = new Vector2 (width * 0.5f * Mathf.Cos (rad) * volumes[i], height * 0.5f * Mathf.Sin (rad) * volumes[i]);
				vh.AddVert (v);
			}

			// 中心と隣り合う2頂点で三角形を作る
			for (int i = 0; i < count; i++)
			{
				vh.AddTriangle (0, 1 + i, 1 + (i + 1) % count);
			}
		}
	}
}
