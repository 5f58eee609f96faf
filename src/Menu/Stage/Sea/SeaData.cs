/*
 * A ScriptableObject holding a sea screen's background texture, per-area button illustrations and
 * button positions, all exposed read-only. SeaButton reads both lists by the area's position in
 * the sorted area array.
 */
using UnityEngine;

namespace Marine.Menu.Stage.Sea {
    using System.Collections.Generic;

    /// <summary>
    /// シーン遷移に必要なデータのScriptableObject
    /// </summary>
    public class SeaData : ScriptableObject {
        [Header("海域画面背景")]
        [SerializeField]
        private Texture mapImage = null;

        [Header("海域ボタンのエリアイラスト")]
        [SerializeField]
        private List<Sprite> areaImage = null;

        [Header("海域ボタンの座標")]
        [SerializeField]
        private List<Vector3> areaPos = null;

        public Texture MapImage {
            get {
                return mapImage;
            }
        }
        
        public List<Sprite> AreaImage {
            get {
                return areaImage;
            }
        }

        public List<Vector3> AreaPos {
            get {
                return areaPos;
            }
        }
    }
}
