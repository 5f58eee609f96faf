/*
 * A plain settable container that pairs a null-object event with a slot index, a local position
 * and Euler angles.
 */
using UnityEngine;

namespace Marine.ShipModelViewer.ShipNullPointEdit
{
    /// <summary>
    /// Nullオブジェクトで発生するイベントの情報（イベント名、ボタンのインデックス、Nullオブジェクトの座標）
    /// </summary>
    public class NullObjectEventData
    {
        public NullObjectEvent Event { get; set; }

        public int Index { get; set; }

        public Vector3 LocalPosition { get; set; }

        public Vector3 EulerAngles { get; set; }
    }
}
