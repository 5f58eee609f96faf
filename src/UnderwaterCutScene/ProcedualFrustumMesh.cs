/*
 * Builds a mesh of flat quads arranged around the y axis, each running from a top ring of radius
 * radiusTop to a bottom ring of radius radiusBottom, so together they outline a cone frustum.
 * Every quad index is repeated for each layer. Each layer pushes its quads outward and rotates
 * them by fixed steps, while a per-quad pseudo-random value shifts the angle and stretches the
 * heights. CreateMesh runs from Start and assigns a new mesh to the filter on each call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
    /// <summary>
    /// 錐台を表示するプロシージャルメッシュ
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class ProcedualFrustumMesh : MonoBehaviour
    {
        [SerializeField]
        [Range(0, 4)]
        float layerDegreeIncrement;

        [Header("ランダム性")]
        [SerializeField]
        [Range(0, 100)]
        float rectDegreeRandomness;
        [SerializeField]
        [Range(0, 15)]
        float rectPositionRandomness;

        [SerializeField]
        [Range(4, 256)]
        int rectCount = 32;
        [SerializeField]
        [Range(0, 180)]
        float rectDegree = 30;
        [SerializeField]
        [Range(0, 32)]
        float topHeight = 4.0f;
        [SerializeField]
        [Range(-32, 0)]
        float bottomHeight = 4.0f;
        [SerializeField]
        [Range(0, 32)]
        float radiusTop = 1;
        [SerializeField]
        [Range(0, 32)]
        float radiusBottom = 4;

        [Header("レイヤー")]
        [SerializeField]
        [Range(1, 8)]
        int layerCount = 1;
        [SerializeField]
        [Range(0, 2)]
        float layerRadiusIncrement = 1.0f;

        public int VertexCount { get; private set; }
		
        public void CreateMesh ()
        {
            var triangleOffset = 0;
            var meshRadian = rectDegree * Mathf.Deg2Rad;
            var layerRadianIncrement = layerDegreeIncrement * Mathf.Deg2Rad;
            var rectRadianRandomness = rectDegreeRandomness * Mathf.Deg2Rad;

            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            List<Vector2> uvs = new List<Vector2>();

            // Pairs are produced quad-major with layers inner, so quad r, layer l owns vertices
            // from 4*(r*layerCount + l) onward. For example, 32 quads with 1 layer give 128
            // vertices and 192 triangle indices.
            Enumerable.Range(0, rectCount)
                .SelectMany(rectIndex => Enumerable.Range(0, layerCount), (rectIndex, layerIndex) => new { RectangleIndex = rectIndex, LayerIndex = layerIndex })
                .ToList().ForEach(item =>
                {
                    var rectIndex = item.RectangleIndex;

                    // The value depends only on the quad index, so all layers of a quad share the
                    // same jitter. Rand(0) is 0, so quad 0 gets none.
                    var rand = Rand(rectIndex);

                    var layerIndex = item.LayerIndex;
                    var layerRadiusAdd = layerRadiusIncrement * layerIndex;
                    var layerRadianAdd = layerRadianIncrement * layerIndex;
                    layerRadianAdd += rand * rectRadianRandomness;

                    // Start angles are spread over rectCount - 1 steps of a full turn: with 32
                    // quads, quad 1 starts near 0.2027 rad. Each quad then spans rectDegree, where
                    // 30° is about 0.5236 rad.
                    var rectangleFirstRadian = rectIndex * 2 * Mathf.PI / (rectCount - 1) + layerRadianAdd;
                    var rectangleSecondRadian = rectangleFirstRadian + meshRadian;

                    var actualRadiusTop = radiusTop + layerRadiusAdd;
                    var actualRadiusBottom = radiusBottom + layerRadiusAdd;
                    var actualTopHeight = topHeight + rand * rectPositionRandomness;
                    // Rand lies in (-1, 1), so a negative value lowers the top and raises the
                    // bottom instead of stretching them.
                    var actualBottomHeight = bottomHeight - rand * rectPositionRandomness;

                    var topPosition1 = new Vector3(Mathf.Cos(rectangleFirstRadian) * actualRadiusTop, actualTopHeight, Mathf.Sin(rectangleFirstRadian) * actualRadiusTop);
                    var topPosition2 = new Vector3(Mathf.Cos(rectangleSecondRadian) * actualRadiusTop, actualTopHeight, Mathf.Sin(rectangleSecondRadian) * actualRadiusTop);
                    var bottomPosition1 = new Vector3(Mathf.Cos(rectangleFirstRadian) * actualRadiusBottom, actualBottomHeight, Mathf.Sin(rectangleFirstRadian) * actualRadiusBottom);
                    var bottomPosition2 = new Vector3(Mathf.Cos(rectangleSecondRadian) * actualRadiusBottom, actualBottomHeight, Mathf.Sin(rectangleSecondRadian) * actualRadiusBottom);

                    // Vertices go top1, top2, bottom1, bottom2, with u running 0 to 1 across and v
                    // equal to 1 at the top. The two triangles are (0, 3, 1) and (0, 2, 3).
                    vertices.Add(topPosition1);
                    vertices.Add(topPosition2);
                    vertices.Add(bottomPosition1);
                    vertices.Add(bottomPosition2);

                    uvs.Add(new Vector2(0, 1));
                    uvs.Add(new Vector2(1, 1));
                    uvs.Add(new Vector2(0, 0));
                    uvs.Add(new Vector2(1, 0));

                    triangles.Add(triangleOffset);
                    triangles.Add(triangleOffset + 3);
                    triangles.Add(triangleOffset + 1);
                    triangles.Add(triangleOffset);
                    triangles.Add(triangleOffset + 2);
                    triangles.Add(triangleOffset + 3);
                    triangleOffset += 4;
                });

            var meshFilter = GetComponent<MeshFilter>();
            meshFilter.sharedMesh = new Mesh();
            var mesh = meshFilter.mesh;
            mesh.triangles = null; // to prevent errors attaching the vertices
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.uv = uvs.ToArray();

            VertexCount = vertices.Count();
        }

        /// <summary>
        /// シェーダーで使われているランダム関数と同じもの
        /// </summary>
        float Rand(float n)
        {
            // Sin keeps the value in [-1, 1] before scaling, and C# % keeps the dividend's sign,
            // so the result is the signed fractional part in (-1, 1).
            return Mathf.Sin(n) * 43758.5453123f % 1;
        }

        void Start()
        {
            CreateMesh();
        }
    }
}
