/*
 * Draws a connector of thickness edge between two local points as a UI mesh. It is either a
 * straight strip or a three-part elbow: across to curveWidthRate of the horizontal distance, up or
 * down by the vertical distance, then across to the end. SetPosition moves the graphic to the
 * start point and picks the on or off material and texture. SetLength drives a per-instance
 * material's _CutoutX. U runs from 0 to uvXMax along the path: one unit per 500 units of combined
 * horizontal and vertical length, times uvRect.xMax.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/TreeLine", 100)]
	public class TreeLine : MaskableGraphic
	{
		[Header("General")]
		[FormerlySerializedAs("m_Tex")]
		[SerializeField] private Texture texture;
		[SerializeField]
		private Material onMaterial;
		[SerializeField]
		private Material offMaterial;
		[SerializeField]
		private Texture onImage;
		[SerializeField]
		private Texture offImage;
		[SerializeField]
		private float edge = 5f;
		[SerializeField]
		private float curveWidthRate = 0.5f;
		[SerializeField]
		private Rect uvRect = new Rect(0f, 0f, 1f, 1f);

		private Vector3 startPos = Vector3.zero;
		private Vector3 endPos = Vector3.zero;
		/// <summary>
		/// Shared by SetLength and OnPopulateMesh; each recomputes it from the current endpoints
		/// before use.
		/// </summary>
		private float uvXMax = 1f;
		private Material animationMaterial;
		
		/// <summary>
		/// UV矩形
		/// </summary>
		public Rect UVRect
		{
			get
			{
				return uvRect;
			}
			set
			{
				if (uvRect == value)
					return;
				uvRect = value;
				SetVerticesDirty();
			}
		}

		public override Texture mainTexture
		{
			get
			{
				if (texture == null)
				{
					if (material != null && material.mainTexture != null)
					{
						return material.mainTexture;
					}
					return s_WhiteTexture;
				}
				return texture;
			}
		}

		public void SetPosition(Vector3 startPos, Vector3 endPos, bool isCleared)
		{
			// When the endpoints are unchanged the method returns before the material is chosen,
			// so a call that only changes isCleared leaves the look as it was.
			if(this.startPos == startPos
				&& this.endPos == endPos)
			{
				return;
			}

			// The mesh is built from the local origin to endPos minus startPos, so moving the
			// transform puts the line's start at startPos.
			transform.localPosition = startPos;
			this.startPos = startPos;
			this.endPos = endPos;

			material	= isCleared ? onMaterial :offMaterial;
			texture		= isCleared ? onImage	 :offImage;

			SetMaterialDirty();
			SetVerticesDirty();
		}

		public void SetLength(float ratio)
		{
			if (animationMaterial == null)
			{
				// The first call makes a per-instance copy of onMaterial, so setting _CutoutX
				// affects only this line.
				animationMaterial = Instantiate(onMaterial);
			}
			// Every call puts the line back on that copy, as SetPosition may have swapped in the
			// shared material.
			material = animationMaterial;

			Vector3 mesh		= endPos - startPos;
			float meshWidth		= Mathf.Abs(mesh.x);
			float meshHeight	= Mathf.Abs(mesh.y);
			// Recomputed here so the cutout matches the current endpoints even if the mesh has not
			// been rebuilt since SetPosition.
			uvXMax = uvRect.xMax * ((meshWidth + meshHeight) / 500f);

			// ratio scales the full U range: with uvXMax 1.2, a ratio of 0.5 gives _CutoutX 0.6,
			// the U value halfway along the path.
			float cutoutX = ratio * uvXMax;

			material.SetFloat("_CutoutX", cutoutX);
		}

		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();

			// サイズ算出
			Vector3 mesh		= endPos - startPos;
			float meshWidth		= Mathf.Abs(mesh.x);
			float meshHeight	= Mathf.Abs(mesh.y);
			// A vertical offset of 0.01 or less counts as level and gets the straight strip.
			bool createCurve	= 0.01f < Mathf.Abs(mesh.y);
			float harfEdge		= edge / 2;
			// For example, a 300 by 200 offset with uvRect.xMax 1 gives uvXMax (300 + 200) / 500 =
			// 1.
			uvXMax 				= uvRect.xMax * ((meshWidth + meshHeight) / 500f);

			if (!createCurve)
			{
				// 直線
				vh.AddVert(new Vector3(0, -harfEdge), color, new Vector2(0f, 0f));
				vh.AddVert(new Vector3(0, harfEdge), color, new Vector2(0f, 1f));
				vh.AddVert(new Vector3(mesh.x, -harfEdge), color, new Vector2(uvXMax, 0f));
				vh.AddVert(new Vector3(mesh.x, harfEdge), color, new Vector2(uvXMax, 1f));
				vh.AddTriangle(0, 1, 3);
				vh.AddTriangle(3, 2, 0);
				return;
			}

			// 斜線
			// 始点から角までの距離の割合
			float startRate		= meshWidth / (meshWidth + meshHeight);
			float endRate		= (startRate * curveWidthRate);
			float endEndRate	= (endRate + 1f - startRate);
			float endRateEdge	= harfEdge / (meshWidth + meshHeight);
			float radiusStart	= mesh.x * curveWidthRate;

			// Positive mesh.y means the end lies above the start; the else branch builds the same
			// three parts for an end below it.
			if (0 < mesh.y)
			{
				// Vertices 0 to 6 cover the first horizontal run and the first corner around x =
				// radiusStart.
				vh.AddVert(new Vector3(0, -harfEdge), color, new Vector2(0f, 0f));
				vh.AddVert(new Vector3(0, harfEdge), color, new Vector2(0f, 1f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, -harfEdge), color, new Vector2((endRate - endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, harfEdge), color, new Vector2((endRate - endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, -harfEdge), color, new Vector2(endRate * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, harfEdge), color, new Vector2((endRate + endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, harfEdge), color, new Vector2((endRate + endRateEdge) * uvXMax, 1f));
				vh.AddTriangle(0, 1, 3);
				vh.AddTriangle(3, 2, 0);
				vh.AddTriangle(2, 3, 4);
				vh.AddTriangle(6, 5, 4);

				// Vertices 7 to 11 cover the second corner at mesh.y, and the triangles that reuse
				// vertices 5 and 6 join it to the first corner to form the vertical run.
				vh.AddVert(new Vector3(radiusStart - harfEdge, mesh.y - harfEdge), color, new Vector2((endEndRate - endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, mesh.y + harfEdge), color, new Vector2((endEndRate) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y - harfEdge), color, new Vector2((endEndRate - endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y + harfEdge), color, new Vector2((endEndRate + endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y - harfEdge), color, new Vector2((endEndRate + endRateEdge) * uvXMax, 0f));
				vh.AddTriangle(6, 7, 9);
				vh.AddTriangle(9, 5, 6);
				vh.AddTriangle(7, 8, 9);
				vh.AddTriangle(11, 8, 10);

				// The last two vertices close the final horizontal run at mesh.x, where U reaches
				// uvXMax.
				vh.AddVert(new Vector3(mesh.x, mesh.y - harfEdge), color, new Vector2(uvXMax, 0f));
				vh.AddVert(new Vector3(mesh.x, mesh.y + harfEdge), color, new Vector2(uvXMax, 1f));
				vh.AddTriangle(11, 10, 13);
				vh.AddTriangle(13, 12, 11);
			}
			else
			{
				vh.AddVert(new Vector3(0, -harfEdge), color, new Vector2(0f, 0f));
				vh.AddVert(new Vector3(0, harfEdge), color, new Vector2(0f, 1f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, -harfEdge), color, new Vector2((endRate - endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, harfEdge), color, new Vector2((endRate - endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, -harfEdge), color, new Vector2((endRate + endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, harfEdge), color, new Vector2(endRate * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, -harfEdge), color, new Vector2((endRate + endRateEdge) * uvXMax, 0f));
				vh.AddTriangle(0, 1, 3);
				vh.AddTriangle(3, 2, 0);
				vh.AddTriangle(2, 3, 5);
				vh.AddTriangle(5, 4, 6);

				vh.AddVert(new Vector3(radiusStart - harfEdge, mesh.y - harfEdge), color, new Vector2((endEndRate) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart - harfEdge, mesh.y + harfEdge), color, new Vector2((endEndRate - endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y - harfEdge), color, new Vector2((endEndRate + endRateEdge) * uvXMax, 0f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y + harfEdge), color, new Vector2((endEndRate - endRateEdge) * uvXMax, 1f));
				vh.AddVert(new Vector3(radiusStart + harfEdge, mesh.y + harfEdge), color, new Vector2((endEndRate + endRateEdge) * uvXMax, 1f));
				vh.AddTriangle(8, 6, 4);
				vh.AddTriangle(4, 10, 8);
				vh.AddTriangle(7, 8, 10);
				vh.AddTriangle(11, 9, 7);

				vh.AddVert(new Vector3(mesh.x, mesh.y - harfEdge), color, new Vector2(uvXMax, 0f));
				vh.AddVert(new Vector3(mesh.x, mesh.y + harfEdge), color, new Vector2(uvXMax, 1f));
				vh.AddTriangle(9, 11, 13);
				vh.AddTriangle(13, 12, 9);
			}
		}
	}
}
