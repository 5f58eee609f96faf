/*
 * Asset, created from the editor's ScriptableObject/Battle menu, that stores an inspector-edited
 * list of CameraWork entries and hands that same list object out through CameraWorkList.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Marine.Battle.CameraWork
{
    [CreateAssetMenu(
        menuName = "ScriptableObject/Battle/CameraWorkList",
        fileName = "CameraWorkList", order = 10000)]
    public class BattleCameraWorkList : ScriptableObject
    {
        [SerializeField]
        private List<global::Marine.Battle.CameraWork.CameraWork> cameraWorkList;

        public List<global::Marine.Battle.CameraWork.CameraWork> CameraWorkList
        {
            get { return this.cameraWorkList; }
        }
    }
}
