/*
 * Holds one inspector-edited camera move: how the camera moves and eases, what it looks at, its
 * field of view, its offsets, the move duration and the pause after it. Offsets are relative to a
 * base position that the caller supplies. A zero vector means a point is not set, so an offset of
 * exactly zero cannot be expressed. GetSpecifiedPointCount and the Get*Pos methods turn those
 * offsets into world positions, with fallbacks for points that are not set.
 */
using System;
using UnityEngine;

namespace Marine.Battle.CameraWork
{
    /// <summary>
    /// カメラワークを構成するデータクラス
    /// 個別カットでカスタマイズ可能
    /// </summary>
    [Serializable]
    public class CameraWork
    {
        [SerializeField, Header("カメラの速度イージング")]
        private CameraMoveEaseMode cameraMoveEaseMode;

        [SerializeField, Header("カメラの位置の動き方")]
        private CameraMoveMode cameraMoveMode = CameraMoveMode.FollowPlayers;

        [SerializeField, Header("カメラの位置でサブを使うときのサブからの距離")]
        private float cameraDistanceFromSub = 20f;

        [SerializeField, Header("カメラが見る先")]
        private CameraFocusMode cameraFocusMode;

        [SerializeField, Header("カメラが見る先オフセット")]
        private Vector3 cameraFocusOffset;

        [SerializeField, Header("カメラ注視点の移動先(注視点を変える場合)")]
        private CameraFocusModeTo cameraFocusModeTo;

        [SerializeField, Header("カメラの画角")]
        private float cameraFieldOfView = 60f;

        [SerializeField, Header("開始位置")]
        private Vector3 startPosDiv;

        [SerializeField, Header("終了位置")]
        private Vector3 endPosDiv;

        [SerializeField, Header("オプション座標1")]
        private Vector3 optionPos1Div;

        [SerializeField, Header("オプション座標2")]
        private Vector3 optionPos2Div;

		[SerializeField, Header("移動秒数")]
        private float moveDuration = 1f;

        /// <summary>
        /// Range only limits the inspector slider, and the getter returns whatever value is
        /// serialized.
        /// </summary>
        [SerializeField, Range(0, 20), Header("終了時待ち秒数")]
        private float endDelay;

        public CameraMoveMode CameraMoveMode
        {
            get { return this.cameraMoveMode; }
        }

        public CameraMoveEaseMode CameraMoveEaseMode
        {
            get { return this.cameraMoveEaseMode; }
        }

        public float CameraDistanceFromSub
        {
            get { return this.cameraDistanceFromSub; }
        }

        public CameraFocusMode CameraFocusMode
        {
            get { return this.cameraFocusMode; }
        }

        public Vector3 CameraFocusOffset
        {
            get { return this.cameraFocusOffset; }
        }

        public CameraFocusModeTo CameraFocusModeTo
        {
            get { return this.cameraFocusModeTo; }
        }

        public float CameraFieldOfView
        {
            get { return this.cameraFieldOfView; }
        }

        public Vector3 StartPosDiv
        {
            get { return this.startPosDiv; }
        }

        public Vector3 EndPosDiv
        {
            get { return this.endPosDiv; }
        }

        public Vector3 OptionPosDiv1
        {
            get { return this.optionPos1Div; }
        }

        public Vector3 OptionPosDiv2
        {
            get { return this.optionPos2Div; }
        }

        public float MoveDuration
        {
            get { return moveDuration; }
        }

        public float EndDelay
        {
            get { return this.endDelay; }
        }

        /// <summary>
        /// Counts the configured path points. An unset end gives 1 whatever the options hold. A set
        /// end with either option unset gives 2, since one option alone is not counted. A set end
        /// with both options set gives 4, and the result is never 3.
        /// </summary>
        public int GetSpecifiedPointCount()
        {
            if (this.EndPosDiv == Vector3.zero)
            {
                return 1;
            }
            else if (this.OptionPosDiv1 == Vector3.zero || this.OptionPosDiv2 == Vector3.zero)
            {
                return 2;
            }

            return 4;
        }

        public Vector3 GetStartPos(Vector3 basePos, Vector3 previousPos)
        {
            // For example, StartPosDiv (0,5,-10) with base (10,0,0) gives (10,5,-10), while a zero
            // StartPosDiv ignores basePos entirely.
            if (this.StartPosDiv == Vector3.zero)
            {
                // 前のカメラの位置から始める
                return previousPos;
            }

            return basePos + this.StartPosDiv;
        }

        public Vector3 GetOptionPosDiv1(Vector3 basePos)
        {
            // Returns Vector3.zero, not basePos, when the option is unset, so an unset point and a
            // point at the world origin look the same to the caller.
            if (this.OptionPosDiv1 == Vector3.zero)
            {
                return Vector3.zero;
            }

            return basePos + this.OptionPosDiv1;
        }

        public Vector3 GetOptionPosDiv2(Vector3 basePos)
        {
            if (this.OptionPosDiv2 == Vector3.zero)
            {
                return Vector3.zero;
            }

            return basePos + this.OptionPosDiv2;
        }

        public Vector3 GetEndPos(Vector3 basePos)
        {
            // With no end offset, the end equals basePos + StartPosDiv, which keeps the camera
            // still. For example, base (10,0,0) with start (0,5,-10) gives (10,5,-10) for both
            // points. If StartPosDiv is also zero, the start comes from previousPos but the end is
            // basePos itself.
            if (this.EndPosDiv == Vector3.zero)
            {
                return basePos + this.StartPosDiv;
            }

            return basePos + this.EndPosDiv;
        }
    }
}
