/*
 * Recolors a UI graphic's mesh with a left-to-right blend between two colors, shifted by Offset,
 * and does nothing while the component is inactive. Sliced Images are colored by each vertex's x
 * position, other non-simple Image types are left unchanged, and everything else, Text included,
 * is colored per quad corner.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class HorizontalGradation : BaseMeshEffect
    {
        /// <summary>
        /// Added to the blend factor. Color.Lerp clamps the sum to 0..1, so 1.5 turns every vertex
        /// rightColor.
        /// </summary>
        [SerializeField][Range(-1.5f,1.5f)] float Offset;//左右ふりまき幅

        [SerializeField]
        private Color leftColor = Color.white;

        [SerializeField]
        private Color rightColor = Color.white;

        void ModifyVertices(VertexHelper vh)
        {
            if (graphic is Image && (graphic as Image).type != Image.Type.Simple)
            {
                if((graphic as Image).type == Image.Type.Sliced)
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
            // Picks which two corners of each four-vertex quad take rightColor: corners 1 and 2
            // for Text, corners 2 and 3 for other graphics.
            int leftIndex, rightIndex;
            if( graphic is Text)
            {
                leftIndex = 1;
                rightIndex = 2;
            }
            else
            {
                leftIndex = 2;
                rightIndex = 3;
            }

            //色を用意
            UIVertex vertex = new UIVertex();
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                //切り替え
                int index = i % 4;
                // The chosen corners get factor 1 and the others 0. With Offset 0.25, the others
                // blend a quarter of the way toward rightColor.
                float lerp = (index == leftIndex || index == rightIndex) ? 1f : 0.0f;
                vertex.color = Color.Lerp(leftColor, rightColor, lerp + Offset);


                vh.SetUIVertex(vertex, i);
            }
        }

        void ModifySliceVertices(VertexHelper vh)
        {
            UIVertex vertex = new UIVertex();
            // Vertex 0 is taken as the left edge, and vertex 27 as the right edge. A mesh with
            // fewer vertices (a single quad) uses its last vertex as the right edge.
            vh.PopulateUIVertex(ref vertex, 0);
            float left = vertex.position.x;

            vh.PopulateUIVertex(ref vertex, Mathf.Min(27, vh.currentVertCount - 1));

            float right = vertex.position.x;
            float width = right - left;        //コンポーネントサイズ内部のサイズ

            // Each vertex's factor is its x fraction between the edges plus Offset; with left 0,
            // right 200 and x 50, the fraction is 0.25.
            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);

                //コンポーネントサイズ内部のどこ？（0～1）
                float position = (vertex.position.x - left) / width;

                vertex.color = Color.Lerp(leftColor, rightColor, position + Offset);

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
