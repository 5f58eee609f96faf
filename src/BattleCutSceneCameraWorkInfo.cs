/*
 * Describes one cutscene camera setup: the animator controller to play and the names of the
 * objects that anchor camera position and focus. It also sets whether those anchors attach to the
 * attacking ship or to the ship that was hit, and whether they affect EffectBase.
 */
using System;

using UnityEngine;

namespace Marine
{
    [Serializable]
    public class BattleCutSceneCameraWorkInfo
    {
        #region field
        /// <summary>
        /// No property exposes description, so it is seen only in the inspector.
        /// </summary>
        [SerializeField, Header("このカメラワークの説明")]
        private string description;

        [SerializeField]
        private RuntimeAnimatorController animatorController;

        [SerializeField, Header("EffectBaseにcameraPos/objectPosの影響をあたえるか")]
        private bool isRefEffectBase;
        
        [SerializeField, Header("cameraPos/objectPosの指定を無視するカットを指定する")]
        private string[]  ignoreRefPosCutArray;
        
        [SerializeField, Header("カメラ位置の基点となるオブジェクト名を指定")]
        private string cameraPos = string.Empty;

        [SerializeField, Header("カメラ位置の基点と注視点となるオブジェクト名を指定")]
        private string objectPos = string.Empty;

        /// <summary>
        /// Defaults to true, so a new entry anchors on the attacking ship unless the box is
        /// unchecked.
        /// </summary>
        [SerializeField, Header("攻撃艦にcameraPos/objectPosをつけるか。チェックを外すと被弾艦")]
        private bool isRefPosAttacker = true;
        #endregion
       
        public RuntimeAnimatorController AnimatorController
        {
            get { return this.animatorController; }
        }

        public string CameraPos
        {
            get { return this.cameraPos; }
        }

        public string ObjectPos
        {
            get { return this.objectPos; }
        }

        public bool IsRefPosAttacker
        {
            get { return this.isRefPosAttacker; }
        }

        public bool IsRefEffectBase
        {
            get { return this.isRefEffectBase; }
        }

        public string[] IgnoreRefPosCutArray
        {
            get { return this.ignoreRefPosCutArray; }
        }
    }
}
