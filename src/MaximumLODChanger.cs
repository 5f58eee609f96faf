/*
 * Limits shader detail on this object and its children according to camera distance. Initialize
 * copies every distinct shared material on the child MeshRenderers and assigns the copies, then
 * sorts the distance bands. After that, a per-frame subscription set up in Start measures the
 * distance to the main camera. It picks the first band whose FOV-scaled limit exceeds that
 * distance and writes the band's value to each copy's shader.maximumLOD only when the band
 * changes. Nothing happens until Initialize has been called.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Unity.Linq;

using UniRx;

namespace Marine
{
    /// <summary>
    /// 最大LODを動的に切り替えます。
    /// </summary>
    public class MaximumLODChanger : MonoBehaviour
    {
        /// <summary>
        /// 初期化されている場合はtrue
        /// </summary>
        private bool isInitialize = false;

        /// <summary>
        /// 最大LODの一覧
        /// </summary>
        [SerializeField()]
        private LOD[] lods =
        {
            new LOD
            {
                // Defaults: closer than 50 units gives 400, closer than 80 gives 200, closer than
                // 100 gives 100. These limits hold at a 60 degree field of view.
                Value = 400,
                MaxDistance = 50,
            },
            new LOD
            {
                Value = 200,
                MaxDistance = 80,
            },
            new LOD
            {
                Value = 100,
                MaxDistance = 100,
            },
        };
        
        /// <summary>
        /// どれにも当てはまらない場合に使用される最大LOD
        /// </summary>
        [SerializeField()]
        private int otherMaximumLOD = 100;

        /// <summary>
        /// otherMaximumLODに対応するLOD
        /// </summary>
        private LOD otherLOD;

        /// <summary>
        /// 本物マテリアルとコピーマテリアルのマップ
        /// </summary>
        private Dictionary<Material, Material> materialDict;

        /// <summary>
        /// 現在のLOD
        /// </summary>
        public LOD CurrentLOD { get; private set; }

        /// <summary>
        /// LODの情報
        /// </summary>
        [Serializable()]
        public class LOD
        {
            /// <summary>
            /// 距離の最大値
            /// </summary>
            [SerializeField()]
            private float maxDistance;

            /// <summary>
            /// 適用する最大LOD
            /// </summary>
            [SerializeField()]
            private int value;

            /// <summary>
            /// 無限を表す定数
            /// </summary>
            public const int Infinity = -1;

            /// <summary>
            /// 距離の最大値。
            /// </summary>
            public float MaxDistance
            {
                get
                {
                    return this.maxDistance;
                }
                set
                {
                    this.maxDistance = value;
                }
            }
            /// <summary>
            /// 適用する最大LOD。
            /// </summary>
            public int Value
            {
                get
                {
                    return this.value;
                }
                set
                {
                    this.value = value;
                }
            } 
            /// <summary>
            /// 管理番号。
            /// </summary>
            public int Index { get; private set; }

            /// <summary>
            /// 初期化を行います。
            /// </summary>
            /// <param name="index">管理番号。</param>
            public void Initialize(int index)
            {
                // Index is the band's position after sorting by distance, so 0 is the nearest
                // band.
                this.Index = index;
            }
        }

        /// <summary>
        /// 既定の視野角。
        /// </summary>
        /// <remarks>
        /// 適用する最大LODの決定は、この視野角が基準になります。
        /// </remarks>
        private const float DefaultFOV = 60.0f;

        /// <summary>
        /// 開始時に呼び出されます。
        /// </summary>
        private void Start()
        {
            // The Where filter keeps this per-frame check idle until Initialize sets isInitialize.
            this.UpdateAsObservable()
                .Where(_ => this.isInitialize)
                .Subscribe(_ =>
                {
                    var lod = this.GetLOD(this.GetCameraDistance());
                    // This is a reference comparison. GetLOD returns the same LOD objects each
                    // time, so the shader is only touched when the band actually changes.
                    if (CurrentLOD != lod)
                    {
                        this.CurrentLOD = lod;

                        this.SetMaximumLOD(this.CurrentLOD.Value);
                    }
                });
        }

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public void Initialize()
        {
            this.isInitialize = true;

            // The fallback band has no MaxDistance and keeps Index 0. It is used whenever the
            // camera is beyond every band.
            this.otherLOD = new LOD
            {
                Value = this.otherMaximumLOD,
            };

            this.CurrentLOD = this.otherLOD;

            // With an empty lods array, CurrentLOD stays the fallback band and GetLOD always
            // returns it.
            if (this.lods.Length > 0)
            {
                //距離の値でLODの配列を並び替えます。
                this.lods = this.lods.OrderBy(lod => lod.MaxDistance)
                                     .ToArray();

               //LODに対して管理番号を設定します。
               for (int i = 0; i < this.lods.Length; i++)
                {
                    // Sorting first is required because GetLOD stops at the first band that
                    // matches, which only picks the nearest band if they are in ascending order.
                    this.lods[i].Initialize(i);
                }

                //現在のLODを距離の配列の先頭に設定します。
                this.CurrentLOD = this.lods.First();
            }

            //本物マテリアルとコピーマテリアルのマップを作成します。
            this.materialDict = this.gameObject.DescendantsAndSelf()
                                               .OfComponent<MeshRenderer>()
                                               .Select(mr => mr.sharedMaterial)
                                               .Distinct()
                                               .ToDictionary(sharedMaterial => sharedMaterial,
                                                             sharedMaterial => new Material(sharedMaterial) { name = "New " + this.name });


            //対象のオブジェクチの全子オブジェクトについて、
            this.gameObject.DescendantsAndSelf()
                           .OfComponent<MeshRenderer>()
                           .ForEach(mr =>
                           {
                               // Unity's null check also skips renderers that have been destroyed.
                               if (mr == null)
                               {
                                   return;
                               }

                               // The dictionary is keyed by the original shared material, so
                               // renderers that shared a material now share the same copy.
                               mr.material = this.materialDict[mr.sharedMaterial];
                           });

            //最大LODを設定します。
            this.SetMaximumLOD(this.CurrentLOD.Value);
        }

        /// <summary>
        /// 最大LODを設定します。
        /// </summary>
        /// <param name="maximumLOD">最大LOD。</param>
        private void SetMaximumLOD(int maximumLOD)
        {
            foreach (var keyValue in this.materialDict)
            {
                // Shader maximumLOD excludes subshaders whose LOD is above the value.
                keyValue.Value.shader.maximumLOD = maximumLOD;
            }
        }

        /// <summary>
        /// カメラとの距離を取得します。
        /// </summary>
        public float GetCameraDistance()
        {
            // This is the straight-line distance from the main camera to this object's pivot.
            return (Camera.main.transform.position - this.transform.position).magnitude;
        }

        /// <summary>
        /// 指定された距離から、距離の配列の中でLODの対象を検索します。
        /// </summary>
        /// <param name="distance">距離。</param>
        /// <returns>対象のLOD。</returns>
        private LOD GetLOD(float distance)
        {
            var lod = this.otherLOD;

            for (int i = 0; i < this.lods.Length; i++)
            {
                // Limits scale by 60 divided by the current FOV. For example, at distance 90 and
                // FOV 60 the limits are 50, 80 and 100, so the third band (value 100) is chosen.
                // At FOV 30 they become 100, 160 and 200, so the first band (value 400) is chosen.
                if (distance < (this.lods[i].MaxDistance * (DefaultFOV / Camera.main.fieldOfView)))
                {
                    lod = this.lods[i];
                    break;
                }
            }

            // The fallback band is returned when the distance is not below any scaled limit.
            return lod;
        }
    }
}
