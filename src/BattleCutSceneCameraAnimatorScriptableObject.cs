/*
 * Asset that groups cutscene camera setups by attack type. The groups cover cannon attacks by
 * large and small ships, submarine and destroyer torpedo attacks, bomber and anti-aircraft
 * attacks, and the cannon and destroyer-torpedo counters. Each group is an inspector-edited array
 * of BattleCutSceneCameraWorkInfo, exposed through a matching read-only property.
 */
using UnityEngine;

namespace Marine
{
    /// <summary>
    /// Order 9999 places this entry just before BattleCameraWorkList's 10000 in the asset menu.
    /// </summary>
    [CreateAssetMenu(
        menuName = "ScriptableObject/Battle/BattleCutSceneCameraAnimatorScriptableObject",
        fileName = "BattleCutSceneCameraAnimatorScriptableObject", order = 9999)]
    public class BattleCutSceneCameraAnimatorScriptableObject : ScriptableObject
    {
        #region field
        /// <summary>
        /// Large and small ships get separate cannon arrays, and the caller picks which one to
        /// read.
        /// </summary>
        [SerializeField, Header("砲撃カットシーンのカメラワーク（大型艦）")]
        private BattleCutSceneCameraWorkInfo[] cannonAttackCameraWorkArray;
		
        [SerializeField, Header("砲撃カットシーンのカメラワーク（小型艦）")]
        private BattleCutSceneCameraWorkInfo[] cannonAttackCameraWorkForSmallArray;

        [SerializeField, Header("潜水艦の魚雷攻撃カットシーンカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] submarineTorpedoAttackCameraWorkArray;

        [SerializeField, Header("爆撃機の攻撃カットシーンカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] airplaneBombAttackCameraWorkArray;

        [SerializeField, Header("駆逐艦の魚雷攻撃カットシーンカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] destroyShipTorpedoAttackCameraWorkArray;

        [SerializeField, Header("高射砲の攻撃カットシーンカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] antiAirGunAttackCameraWorkArray;

        /// <summary>
        /// Counter cutscenes have their own arrays, separate from the attack arrays above.
        /// </summary>
        [SerializeField, Header("砲撃カウンターカットシーンのカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] cannonCounterCameraWorkArray;

        [SerializeField, Header("駆逐艦雷撃カウンターカットシーンのカメラワーク")]
        private BattleCutSceneCameraWorkInfo[] destroyerTorpedoCounterCameraWorkArray;
        #endregion

        /// <summary>
        /// Each getter returns the serialized array itself, not a copy, so writing into it changes
        /// this asset instance for every reader.
        /// </summary>
        public BattleCutSceneCameraWorkInfo[] CannonAttackCameraWorkArray
        {
            get { return this.cannonAttackCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] CannonAttackCameraWorkForSmallArray
        {
            get { return this.cannonAttackCameraWorkForSmallArray; }
        }

        public BattleCutSceneCameraWorkInfo[] SubmarineTorpedoAttackCameraWorkArray
        {
            get { return this.submarineTorpedoAttackCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] AirplaneBombAttackCameraWorkArray
        {
            get { return this.airplaneBombAttackCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] DestroyShipTorpedoAttackCameraWorkArray
        {
            get { return this.destroyShipTorpedoAttackCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] AntiAirGunAttackCameraWorkArray
        {
            get { return this.antiAirGunAttackCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] CannonCounterCameraWorkArray
        {
            get { return this.cannonCounterCameraWorkArray; }
        }

        public BattleCutSceneCameraWorkInfo[] DestroyerTorpedoCounterCameraWorkArray
        {
            get { return this.destroyerTorpedoCounterCameraWorkArray; }
        }
    }
}
