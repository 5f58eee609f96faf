/*
 * Recolors a UI graphic's mesh with a bottom-to-top blend between bottomColor and topColor,
 * shifted by Offset, and does nothing while the component is inactive. Sliced Images are colored
 * by each vertex's height between two edge vertices. Other non-simple Image types are left as they
 * are, and all other graphics are colored per quad corner.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class VerticalGradation : BaseMeshEffect
    {
        /// <summary>
        /// Added to the blend factor before Color.Lerp, which clamps the result to 0..1; at 1,
        /// every vertex becomes topColor.
        /// </summary>
        [SerializeField][Range(-1.0f,1.0f)] float Offset;

        //上側
        [SerializeField]
        private Color topColor = Color.white;

        //下側
        [SerializeField]
        private Color bottomColor = Color.white;

        void ModifyVertices(VertexHelper vh)
        {
            if (graphic is Image && (graphic as Image).type != Image.Type.Simple)
            {
                if ((graphic as Image).type == Image.Type.Sliced)
                {
                    ModifySliceVertices(vh);
                }
            }
            else
            {
                ModifySimpleVertices(vh);
            }
        }

        void ModifySimpleVertices(VertexHelper vh)
        {
            // Two corners of each quad take topColor: corners 0 and 1 for Text, corners 1 and 2
            // for other graphics.
            int bottomIndex, topIndex;
            if (graphic is Text)
            {
                bottomIndex = 0;
                topIndex = 1;
            }
            else
            {
                bottomIndex = 1;
                topIndex = 2;
            }


            //色用意
            UIVertex vertex = new UIVertex();
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);

                int index = i % 4;

                float lerp = (index == bottomIndex || index == topIndex) ? 1f : 0.0f; 
                
                vertex.color = Color.Lerp(bottomColor, topColor, lerp + Offset);

                vh.SetUIVertex(vertex, i);
            }
        }

        void ModifySliceVertices(VertexHelper vh)
        {
            UIVertex vertex = new UIVertex();
            // Vertex 0 is taken as the bottom edge, and vertex 9 as the top edge. A sprite without
            // a border yields a single quad, whose top edge is vertex 1.
            vh.PopulateUIVertex(ref vertex, 0);
            float bottom = vertex.position.y;

            vh.PopulateUIVertex(ref vertex, vh.currentVertCount >= 10 ? 9 : 1);

            float top = vertex.position.y;
            float height = top - bottom;

            // Each vertex's factor is its height fraction plus Offset; with bottom 0, top 40 and y
            // 30, the fraction is 0.75 before Offset is added.
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);

                //コンポーネントサイズ内部のどこ？（0～1）
                float position = (vertex.position.y - bottom) / height;

                vertex.color = Color.Lerp(bottomColor, topColor, position + Offset);

                vh.SetUIVertex(vertex, i);
            }
        }

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            ModifyVertices(vh);
        }
    }    
}
