/*
 * Draws a four-triangle fan around the pivot as a UI graphic, with a texture whose V coordinate
 * can scroll over time. The centre vertex takes uvRect.yMin and the rim takes yMax. U runs 0,
 * 0.25, 0.5, 0.75 and 1 around the rim, from top to right, bottom, left and back to top, so U
 * spans 0 to 1 once around the join.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/TreeJoin", 100)]
	public class TreeJoin : MaskableGraphic
	{
		[Header("General")]
		[FormerlySerializedAs("m_Tex")]
		[SerializeField] private Texture texture;
		[SerializeField]
		private float uvSpeed;
        [SerializeField]
		private Rect uvRect = new Rect(0f, 0f, 1f, 1f);
		
		/// <summary>
		/// Not serialized, so every instance reports 0.8 through DelayTime.
		/// </summary>
		private float delayTime = 0.8f;

		public float DelayTime{ get{ return delayTime;}}

        private void Update()
        {
			if (uvSpeed != 0)
			{
				// uvRect.y grows by uvSpeed per second, so 0.5 moves it by 1 after 2 seconds;
				// SetVerticesDirty makes the mesh rebuild with the shifted V values.
				uvRect.y += uvSpeed * Time.deltaTime;
				SetVerticesDirty ();
			}
        }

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

        protected override void OnPopulateMesh(VertexHelper vh)
        {
			vh.Clear();

			// サイズ算出
			float width 	= rectTransform.sizeDelta.x;
			float height	= rectTransform.sizeDelta.y;
			
			vh.AddVert(new Vector3(0, 0), color, new Vector2(0f, uvRect.yMin));
			vh.AddVert(new Vector3(0, height), color, new Vector2(0f, uvRect.yMax));
			vh.AddVert(new Vector3(width, 0), color, new Vector2(0.25f, uvRect.yMax));
			vh.AddVert(new Vector3(0, -height), color, new Vector2(0.5f, uvRect.yMax));
			vh.AddVert(new Vector3(-width, 0), color, new Vector2(0.75f, uvRect.yMax));
			vh.AddVert(new Vector3(0, height), color, new Vector2(1f, uvRect.yMax));
			
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(0, 2, 3);
            vh.AddTriangle(0, 3, 4);
            vh.AddTriangle(0, 4, 5);
        }
	}
}
