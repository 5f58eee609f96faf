/*
 * A UI Graphic that builds a rectangular frame mesh of thickness edge around its rect and draws
 * sourceImage along it, with U running once around the perimeter so a material can scroll a
 * texture round the frame. At play time Start clones the material and sets its _UVSpeed to
 * initializeSpeed, giving each instance its own copy. OnPopulateMesh lays out vertices corner by
 * corner, clockwise from the top-left, advancing U by each segment's length divided by the
 * perimeter, and then stitches them into triangles.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/OutlineUV", 100)]
	public class OutlineUV : MaskableGraphic
	{
    	[SerializeField, Header("General")]
		private Texture	sourceImage;							//表示する画像

		/// <summary>
		/// Frame thickness in rect units; it is also the length each corner step takes along U.
		/// </summary>
		[SerializeField]
		private float edge = 5;
		[SerializeField]
		private float initializeSpeed = -8;
	
		public override Texture mainTexture
		{
			get
			{
				return sourceImage;
			}
		}

		protected override void Start()
		{
			base.Start();

			// Cloning only in play mode leaves the shared material asset unchanged and lets each
			// frame scroll independently.
			if (Application.isPlaying)
			{
				// Materialのインスタンス化
				this.material = Instantiate(this.material);
				this.material.SetFloat ("_UVSpeed", initializeSpeed);
			}
		}

		protected override void OnPopulateMesh(VertexHelper vh) {
			vh.Clear();

			// Vertices span -width/2 to width/2 around the local origin, so the frame is centred
			// on the pivot point.
			float width = rectTransform.sizeDelta.x;
			float height = rectTransform.sizeDelta.y;

			// Perimeter used to normalise U. A 100×50 rect with edge 5 gives 300, so each corner
			// step adds 5/300 ≈ 0.017 and the top side adds 90/300 = 0.3.
			var circumference = (width + height) * 2f;
			float uvStartX = 0;

			// 頂点情報作成
			UIVertex	v = UIVertex.simpleVert;
			v.color = this.color;

			// 角1
			uvStartX = 1f - edge / circumference;
			v.position = new Vector2 (-width / 2, height / 2 - edge);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			v.position = new Vector2 (-width / 2 + edge, height / 2 - edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);

			// U restarts at 0 at the top-left outer corner, which is where the seam lies.
			uvStartX = 0;

			// 角2
			v.position = new Vector2 (-width / 2, height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			v.position = new Vector2 (-width / 2 + edge, height / 2 - edge);
			v.uv0 = new Vector2(uvStartX, 0);
			vh.AddVert (v);
			v.position = new Vector2 (-width / 2 + edge, height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + (width - edge * 2) / circumference;

			// 角3
			v.position = new Vector2 (width / 2 - edge, height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			v.position = new Vector2 (width / 2 - edge, height / 2 - edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			// 角4
			v.position = new Vector2 (width / 2, height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;
	
			v.position = new Vector2 (width / 2 - edge, height / 2 - edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			v.position = new Vector2 (width / 2, height / 2 - edge);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + (height - edge * 2) / circumference;

			// 角5
			v.position = new Vector2 (width / 2, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			v.position = new Vector2 (width / 2 - edge, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			// 角6
			v.position = new Vector2 (width / 2, -height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			v.position = new Vector2 (width / 2 - edge, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			v.position = new Vector2 (width / 2 - edge, -height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + (width - edge * 2) / circumference;


			// 角7
			v.position = new Vector2 (-width / 2 + edge, -height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			v.position = new Vector2 (-width / 2 + edge, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			// 角8
			v.position = new Vector2 (-width / 2, -height / 2);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);
			uvStartX = uvStartX + edge / circumference;

			v.position = new Vector2 (-width / 2 + edge, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 0);
			vh.AddVert (v);
			v.position = new Vector2 (-width / 2, -height / 2 + edge);
			v.uv0 = new Vector2 (uvStartX, 1);
			vh.AddVert (v);

			// 角1-8
			v.position = new Vector2 (-width / 2, height / 2);
			v.uv0 = new Vector2 (1, 1);
			vh.AddVert (v);

			// Modulus for the 20 looping vertices 0–19; index 20 is the seam duplicate and is
			// reached only through the else branch.
			int vertCount = 20;
			for (int i =0; i< 4; i++)
			{
				// Each pass covers one side strip and then the following corner. On pass 0,
				// vertices 3–6 form the top side and 5–9 the top-right corner; on pass 3, index 22
				// wraps to 2 to reach the top-left corner.
				int count = 3 + i * 5;
				int nextCount = 7 + i * 5;

				// 外側の角
				vh.AddTriangle ((count + 1)% vertCount, (count + 2)% vertCount, count% vertCount);
				vh.AddTriangle ((count + 2)% vertCount, (count + 3)% vertCount, count% vertCount);

				// 角と角を繋ぐ線
				if (((count + 4)% vertCount) != 2) {
					vh.AddTriangle ((count + 2)% vertCount, (count + 4)% vertCount, (count + 3)% vertCount);
				} else {
					vh.AddTriangle ((count + 2)% vertCount, vertCount, (count + 3)% vertCount);
				}
				// Rest of the corner, e.g. (7,9,8) on the first pass and (2,4,3) on the last,
				// which starts again from U = 0.
				vh.AddTriangle ((count + 4)% vertCount, (count + 6)% vertCount, (count + 5)% vertCount);
			}
		}
	}
}
