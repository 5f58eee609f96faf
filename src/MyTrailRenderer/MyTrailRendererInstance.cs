/*
 * Draws every registered trail as one combined, camera-facing ribbon mesh. Each MyTrailRenderer
 * gets a PointArray ring buffer when it registers. Every LateUpdate appends each renderer's
 * current position and then rebuilds the mesh. CreateMeshInfos walks the buffers, skips any with
 * fewer than two points, and passes each one to CreateMeshInfo with a running vertex offset, so
 * triangle indices match the concatenated vertex array. The instance is created on first access
 * from a Resources prefab.
 */
using Marine.MyTrailRenderer;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Marine.MyTrailRenderer
{
    [RequireComponent(typeof(MeshRenderer))]
    [RequireComponent(typeof(MeshFilter))]
    public class MyTrailRendererInstance : MonoBehaviour
    {
        private Dictionary<MyTrailRenderer, PointArray> pointArrayDict = new Dictionary<MyTrailRenderer, PointArray>();

        private static MyTrailRendererInstance instance;

        private Mesh mesh;

        public static MyTrailRendererInstance Instance
        {
            get
            {
                // Unity's overloaded null check means a destroyed instance is re-instantiated on
                // the next access.
                if (instance == null)
                {
                    instance = Instantiate(Resources.Load<MyTrailRendererInstance>("MyTrailRendererInstance"));
                }
                return instance;
            }
        }

        public class PointArray
        {
            int length;
            int lengthMinusOne;
            int nextAddPosition;
            bool isCountReachMax;
            /// <summary>
            /// firstIndex marks the oldest point that is drawn. It stays 0 until the buffer has
            /// wrapped.
            /// </summary>
            int firstIndex;
            int pointCount;
            Vector3[] points;

            public PointArray(int length)
            {
                this.length = length;
                this.lengthMinusOne = length - 1;
                this.nextAddPosition = 0;
                this.pointCount = 0;
                points = new Vector3[length];
                this.firstIndex = 0;
                this.isCountReachMax = false;
            }

            public int GetPointCount()
            {
                return this.pointCount;
            }

            public int GetLength()
            {
                return this.length;
            }

            public int GetFirstIndex()
            {
                return this.firstIndex;
            }

            public Vector3[] GetPoints()
            {
                return this.points;
            }

            /// <summary>
            /// Example with length 3: three adds raise pointCount to 2 and set isCountReachMax. The
            /// fourth add overwrites slot 0 and moves firstIndex to 1.
            /// </summary>
            public void AddPoint(Vector3 p)
            {
                // 点を追加する
                points[nextAddPosition] = p;

                // 次の追加位置を更新する
                if (nextAddPosition == lengthMinusOne)
                {
                    nextAddPosition = 0;
                }
                else
                {
                    nextAddPosition++;
                }

                // まだ
                if (!isCountReachMax)
                {
                    // pointCount never exceeds length - 1, so at most length - 1 points are drawn
                    // per trail.
                    if (pointCount == lengthMinusOne)
                    {
                        isCountReachMax = true;
                    }
                    else
                    {
                        pointCount++;
                    }
                }
                else
                {
                    // Once full, the oldest index advances by one slot with every write and wraps
                    // at the end of the array.
                    if (firstIndex == lengthMinusOne)
                    {
                        firstIndex = 0;
                    }
                    else
                    {
                        firstIndex++;
                    }
                }
            }
        }

        public void RegisterRenderer(MyTrailRenderer renderer)
        {
            if (!pointArrayDict.ContainsKey(renderer))
            {
                // The buffer capacity is fixed when the renderer registers. Registering the same
                // renderer again keeps its existing points.
                pointArrayDict[renderer] = new PointArray(renderer.MaxTrailLength);
            }
        }

        /// <summary>
        /// マイトレイルレンダラーを登録から外す
        /// </summary>
        public void UnRegisterRenderer(MyTrailRenderer renderer)
        {
            pointArrayDict.Remove(renderer);
        }

        private void Awake()
        {
            mesh = GetComponent<MeshFilter>().mesh;
        }

        private void LateUpdate()
        {

            // The camera direction is stored in a static field for CreateMeshInfo, which is static
            // and cannot read it from the instance.
            mainCameraForwardVector = Camera.main.transform.forward;
            foreach (var a in pointArrayDict)
            {
                a.Value.AddPoint(a.Key.transform.position);
            }
            RebuildMesh();
        }

        private void RebuildMesh()
        {
            var meshInfos = CreateMeshInfos(pointArrayDict);
            // Clearing the index list first stops old indices from referring past the end of a
            // shorter vertex array.
            mesh.triangles = null;
            mesh.vertices = meshInfos.SelectMany(m => m.Vertices).ToArray();
            mesh.triangles = meshInfos.SelectMany(m => m.Triangles).ToArray();
            mesh.colors = meshInfos.SelectMany(m => m.Colors).ToArray();
        }

        public class MeshInfo
        {
            public Vector3[] Vertices;

            public int[] Triangles;

            public Color[] Colors;
        }

        /// <summary>
        /// Each call overwrites and returns this same object. This works because SelectMany copies
        /// out one trail's arrays before the generator produces the next.
        /// </summary>
        static MeshInfo sharedMeshInfo = new MeshInfo();
        static Vector3 mainCameraForwardVector;

        static IEnumerable<MeshInfo> CreateMeshInfos(Dictionary<MyTrailRenderer, PointArray> pointArrayDict)
        {
            int trisOffset = 0;

            foreach (var pointArray in pointArrayDict)
            {
                if (pointArray.Value.GetPointCount() < 2)
                {
                    continue;
                }

                yield return CreateMeshInfo(pointArray.Value,
                    pointArray.Key.FirstTrail,
                    pointArray.Key.LastTrail,
                    trisOffset);
                // The offset advances by the trail's vertex count. For example, trails with 5 and
                // 3 points start at vertex 0 and vertex 10.
                trisOffset += pointArray.Value.GetPointCount() << 1;
            }
        }

        static MeshInfo CreateMeshInfo(PointArray pointArray, MyTrailInfo firstInfo, MyTrailInfo lastInfo, int trisOffset)
        {
            // 配列で使用する変数は、ここでインスタンスを生成する
            var pointCount = pointArray.GetPointCount();
            var pointCountMinusOne = pointCount - 1;
            var verticesCount = pointArray.GetPointCount() << 1;
            var pointArrayLength = pointArray.GetLength();
            // pointCount is at least 2 here, so the divisor is never zero. With 5 points the step
            // is 0.25.
            var invPointCountMinusOne = 1.0 / pointCountMinusOne;

            var vertices = new Vector3[verticesCount];
            Vector3 currentPoint;
            Vector3 nextPoint;
            Vector3 normal;
            var points = pointArray.GetPoints();
            int index = pointArray.GetFirstIndex();
            int nextIndex = index + 1;

            int count = 0;
            double node = 0;
            for (int i = 0; i < pointCountMinusOne; ++i)
            {
                // nextIndex wraps to 0 when the walk reaches the end of the ring buffer.
                if (nextIndex == pointArrayLength)
                {
                    nextIndex = 0;
                }

                currentPoint = points[index];
                nextPoint = points[nextIndex];
                // 法線を計算
                normal = Vector3.Cross(nextPoint - currentPoint, mainCameraForwardVector).normalized * Mathf.Lerp(firstInfo.TrailWidth, lastInfo.TrailWidth, (float)node);

                // The side vector is the cross product of the segment direction and the camera's
                // forward direction, so the ribbon faces the camera. Its length is the width
                // blended from FirstTrail at the oldest point toward LastTrail, making the full
                // ribbon twice that wide.
                vertices[count++] = currentPoint + normal;
                vertices[count++] = currentPoint - normal;
                node += invPointCountMinusOne;

                index = nextIndex;
                ++nextIndex;
            }

            // The loop fills only pointCount - 1 vertex pairs. The final pair has no following
            // segment to orient it, so it copies the previous pair.
            vertices[verticesCount - 1] = vertices[verticesCount - 3];
            vertices[verticesCount - 2] = vertices[verticesCount - 4];

            // Each segment between consecutive points is drawn as a quad made of two triangles,
            // using vertices triOffset to triOffset + 3.
            var triangles = new int[pointCountMinusOne * 6];
            int triOffset = trisOffset;
            count = 0;
            for (int i = 0; i < pointCountMinusOne; ++i)
            {
                triangles[count++] = triOffset;
                triangles[count++] = triOffset + 1;
                triangles[count++] = triOffset + 2;

                // ２つ目の三角形
                triangles[count++] = triOffset + 1;
                triangles[count++] = triOffset + 3;
                triangles[count++] = triOffset + 2;

                triOffset += 2;
            }

            var colors = new Color[verticesCount];
            count = 0;
            node = 0;

            for (int i = 0; i < pointCount; ++i)
            {
                // Colour runs from LastTrail at the oldest point to FirstTrail at the newest,
                // across all pointCount pairs.
                var c = Color.Lerp(lastInfo.TrailColor, firstInfo.TrailColor, (float)node);
                colors[count++] = c;
                colors[count++] = c;
                node += invPointCountMinusOne;
            }

            sharedMeshInfo.Vertices = vertices;
            sharedMeshInfo.Triangles = triangles;
            sharedMeshInfo.Colors = colors;
            return sharedMeshInfo;
        }
    }
}
