/*
 * Scatters rectCount upright quads at pseudo-random points in the xz plane and writes them into
 * the filter's mesh, reusing an existing shared mesh when there is one. Each quad gets a single u
 * coordinate, so it samples one texture column. That u steps by uvxIncrement from quad to quad.
 * CreateMesh runs from Start.
 */
using UnityEngine;

namespace Marine.UnderwaterCutScene
{
    /// <summary>
    /// 平行な平面が並んだプロシージャルメッシュ
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class ProcedualParallelMesh : MonoBehaviour
    {
        [Header("メッシュ")]
        [SerializeField]
        [Range(0.001f, 2)]
        float meshScale = 1;
        [SerializeField]
        float meshSizeX = 1;
        [SerializeField]
        float meshSizeZ = 1;

        [Header("ポリゴン")]
        [SerializeField]
        [Range(1, 1024)]
        int rectCount = 32;
        [SerializeField]
        [Range(0.001f, 1)]
        float rectScale = 1;
        [SerializeField]
        [Range(0.001f, 1)]
        float rectSizeX = 1;
        [SerializeField]
        [Range(0.001f, 100)]
        float rectSizeY = 1;
        [SerializeField]
        [Range(0.001f, 1)]
        float rectSizeZ = 1;

        [Header("その他")]
        [SerializeField]
        [Range(0, 10)]
        float uvxIncrement;
        [SerializeField]
        [Range(0.001f, 1)]
        float uvxRange = 1;
        [SerializeField]
        [Range(0.001f, 1)]
        float uvRange = 1;

        public int VertexCount { get; private set; }

        public void CreateMesh()
        {
            var vertexCount = rectCount * 4;
            VertexCount = vertexCount;

            var vertices = new Vector3[vertexCount];
            var uvs = new Vector2[vertexCount];
            var triangles = new int[rectCount * 6];

            var triangleOffset = 0;
            var vertexOffset = 0;
            var uvOffset = 0;
            var triangleIndexOffset = 0;

            var uvx = 0f;

            for (var rectIndex = 0; rectIndex < rectCount; rectIndex++)
            {
                // Rand lies in (-1, 1), so centres fall within ±meshSizeX·meshScale in x and
                // ±meshSizeZ·meshScale in z. The different offsets draw x and z from different
                // sample points.
                var centerPosition = new Vector3(Rand(rectIndex + 123) * meshSizeX, 0, Rand(rectIndex + 345) * meshSizeZ) * meshScale;

                // centerPosition.y is always 0, so Atan2 gives 0 for non-negative x and π for
                // negative x. rad is then π/2 or 3π/2, which makes rectOffsetX essentially zero
                // and rectOffsetZ equal to ±rectSizeZ·rectScale, so every quad lies in a plane
                // parallel to yz.
                var rad = Mathf.Atan2(centerPosition.y, centerPosition.x) + Mathf.PI / 2;
                var rectOffsetX = Mathf.Cos(rad) * rectSizeX * rectScale;
                // Each quad runs from -rectOffsetY to +rectOffsetY, so rectSizeY 1 with rectScale
                // 1 gives 2 units of height.
                var rectOffsetY = rectSizeY * rectScale;
                var rectOffsetZ = Mathf.Sin(rad) * rectSizeZ * rectScale;

                var p1 = centerPosition + new Vector3(rectOffsetX, rectOffsetY, rectOffsetZ);
                var p2 = centerPosition + new Vector3(-rectOffsetX, rectOffsetY, -rectOffsetZ);
                var p3 = centerPosition + new Vector3(rectOffsetX, -rectOffsetY, rectOffsetZ);
                var p4 = centerPosition + new Vector3(-rectOffsetX, -rectOffsetY, -rectOffsetZ);

                vertices[vertexOffset++] = p1;
                vertices[vertexOffset++] = p2;
                vertices[vertexOffset++] = p3;
                vertices[vertexOffset++] = p4;

                // rectOffsetX is near zero, so this is in effect uvx % uvRange.
                var _uvx = (rectOffsetX + uvx) % uvRange;
                uvs[uvOffset++] = new Vector2(_uvx, 1);
                uvs[uvOffset++] = new Vector2(_uvx, 1);
                uvs[uvOffset++] = new Vector2(_uvx, 0);
                uvs[uvOffset++] = new Vector2(_uvx, 0);

                // Indices (0, 1, 2) and (3, 2, 1) split the quad along the shared p2–p3 edge.
                triangles[triangleIndexOffset++] = triangleOffset;
                triangles[triangleIndexOffset++] = triangleOffset + 1;
                triangles[triangleIndexOffset++] = triangleOffset + 2;
                triangles[triangleIndexOffset++] = triangleOffset + 3;
                triangles[triangleIndexOffset++] = triangleOffset + 2;
                triangles[triangleIndexOffset++] = triangleOffset + 1;
                triangleOffset += 4;

                // With an increment of 0.3 and a range of 1, u runs about 0, 0.3, 0.6, 0.9, 0.2.
                uvx = (uvx + uvxIncrement) % uvxRange;
            }
            var meshFilter = GetComponent<MeshFilter>();
            var mesh = meshFilter.sharedMesh ?? (meshFilter.sharedMesh = new Mesh());
            mesh.triangles = null; // to prevent errors attaching the vertices
            mesh.vertices = vertices;
            mesh.triangles = triangles;
            mesh.uv = uvs;
        }

        /// <summary>
        /// シェーダーで使われているランダム関数と同じもの
        /// </summary>
        float Rand(float n)
        {
            return Mathf.Sin(n) * 43758.5453123f % 1;
        }

        void Start()
        {
            CreateMesh();
        }
    }
}
