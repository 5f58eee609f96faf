/*
 * Collects the battle's effect and trail prefabs in one ScriptableObject asset. The asset is
 * created from the Assets menu and filled in through the Inspector, and read-only properties and
 * lookup methods hand the prefabs out. Several properties ask the EnvironmentManager singleton
 * whether it is night on every read and return a night variant if so, so the same property can
 * give different prefabs over one battle. Ship trails are chosen by a category number from 1 to 6,
 * cannon flashes by some of those numbers, and cutscene effects by a number from 1 to 5 cast to a
 * private enum; any unmatched number yields null. Inspector slots left empty also come back as
 * null, so callers should check results before instantiating them.
 */
using UnityEngine;
using Marine.Environment;

namespace Marine.Battle
{
    //-------------------------------------------------------------------
    /// <summary>
    /// バトルの時に使うエフェクトのPrefabがまとめられているもの
    /// </summary>
    //-------------------------------------------------------------------
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleEffectPrefabs", fileName = "BattleEffectPrefabs", order = 99999)]
    public class BattleEffectScriptableObject : ScriptableObject
    {
        /// <summary>
        /// Serialized private fields are assigned in the Inspector on the asset; a slot left empty
        /// stays null, and the matching getter then returns null.
        /// </summary>
        [SerializeField, Header("電探の演出プレハブ")]
        private Transform electoricRadarPrefab;                     //電探の演出プレハブ

        /// <summary>
        /// Returned as is by SearchLightPrefab, with no day or night variant.
        /// </summary>
        [SerializeField, Header("サーチライトのプレハブ")]
        private Transform searchLightPrefab;                        //サーチライトのプレハブ

        /// <summary>
        /// Daytime variant. MainCannonParticlePrefab returns it only while EnvironmentManager does
        /// not report night, and GetCannonAttackPrefab reaches it through category 1.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクルプレハブ")]
        private Transform mainCannonParticlePrefab;                 //主砲を撃ったときのパーティクルプレハブ

        /// <summary>
        /// Returned by MainCannonParticlePrefab instead of the field above whenever the environment
        /// reports night.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクルプレハブ（夜）")]
        private Transform mainCannonNightParticlePrefab;            //主砲を撃ったときのパーティクルプレハブ（夜）

        /// <summary>
        /// Daytime half of the SD pair read by MainCannonLowParticlePrefab.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクルプレハブ（SD用）")]
        private Transform mainCannonLowParticlePrefab;               //主砲を撃ったときのパーティクルプレハブ（SD用）

        /// <summary>
        /// Night half of that SD pair, picked by the same IsNight check.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクルプレハブSD用（夜）")]
        private Transform mainCannonLowNightParticlePrefab;          //主砲を撃ったときのパーティクルプレハブSD用（夜）

        /// <summary>
        /// Handed out by GetCannonAttackPrefab for category 3; it has no night variant.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクル（中）プレハブ")]
        private Transform mainCannonParticleMediumPrefab;           //主砲を撃ったときのパーティクル（中）プレハブ

        /// <summary>
        /// Handed out by GetCannonAttackPrefab for category 4, with no night variant.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクル（小）プレハブ")]
        private Transform mainCannonParticleSmallPrefab;            //主砲を撃ったときのパーティクル（小）プレハブ

        /// <summary>
        /// Handed out by GetCannonAttackPrefab for category 5, with no night variant.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときのパーティクル（極小）プレハブ")]
        private Transform mainCannonParticleMicroPrefab;            //主砲を撃ったときのパーティクル（極小）プレハブ

        /// <summary>
        /// Day half of the pair chosen by MainCannonSeaShockwaveParticlePrefab on each read; the
        /// next field is returned instead at night.
        /// </summary>
        [SerializeField, Header("主砲を撃ったときに海に表示される衝撃波プレハブ")]
        private Transform mainCannonSeaShockwaveParticlePrefab;     //主砲を撃ったときに海に表示される衝撃波プレハブ

        [SerializeField, Header("主砲を撃ったときに海に表示される衝撃波（夜）")]
        private Transform mainCannonSeaShockwaveNightParticlePrefab;//主砲を撃ったときに海に表示される衝撃波（夜）

        /// <summary>
        /// Besides BombParticlePrefab, this is also what GetPrefabByNumber returns for cutscene
        /// number 1.
        /// </summary>
        [SerializeField, Header("主砲を被弾したときのパーティクルプレハブ")]
        private Transform bombParticlePrefab;                       //主砲を被弾したときのパーティクルプレハブ

        [SerializeField, Header("主砲を被弾したときのパーティクルプレハブ（SD用）")]
        private Transform bombLowParticlePrefab;                     //主砲を被弾したときのパーティクルプレハブ（SD用）

        /// <summary>
        /// Space(15) adds a 15-pixel gap above this field in the Inspector, setting the torpedo
        /// group apart from the cannon group.
        /// </summary>
        [SerializeField, Header("魚雷が艦目指して進んでいくパーティクルプレハブ"), Space(15)]
        private Transform torpedoMovingParticlePrefab;              //魚雷が艦目指して進んでいくパーティクルプレハブ

        [SerializeField, Header("魚雷を被弾したときのパーティクルプレハブ")]
        private Transform torpedoHitParticlePrefab;                 //魚雷を被弾したときのパーティクルプレハブ

        /// <summary>
        /// The three damage-level smoke prefabs are returned by getters that make no night check.
        /// </summary>
        [SerializeField, Header("小破 煙プレハブ"), Space(15)]
        private Transform smallDamageSmokeParticlePrefab;           //小破 煙プレハブ

        [SerializeField, Header("中破 煙プレハブ")]
        private Transform middleDamageSmokeParticlePrefab;          //中破 煙プレハブ

        [SerializeField, Header("大破 煙プレハブ")]
        private Transform largeDamageSmokeParticlePrefab;           //大破 煙プレハブ

        /// <summary>
        /// Day/night pair read by WaterColumnParticlePrefab.
        /// </summary>
        [SerializeField, Header("水柱パーティクルプレハブ")]
        private Transform waterColumnParticlePrefab;                //水柱パーティクルプレハブ

        [SerializeField, Header("水柱パーティクルプレハブ（夜）")]
        private Transform waterColumnNightParticlePrefab;           //水柱パーティクルプレハブ（夜）

        [SerializeField, Header("水渦パーティクルプレハブ")]
        private Transform waterVortexParticlePrefab;                //水渦パーティクルプレハブ

        /// <summary>
        /// Day/night pair read by SinkExplosionParticlePrefab.
        /// </summary>
        [SerializeField, Header("撃沈時爆発パーティクルプレハブ")]
        private Transform sinkExplosionParticlePrefab;              //撃沈時爆発パーティクルプレハブ

        [SerializeField, Header("撃沈時爆発パーティクルプレハブ（夜）")]
        private Transform sinkExplosionNightParticlePrefab;         //撃沈時爆発パーティクルプレハブ（夜）

        [SerializeField, Header("撃沈時水の渦パーティクルプレハブ")]
        private Transform sinkingReverberationParticlePrefab;       //撃沈時水の渦パーティクルプレハブ

        [SerializeField, Header("気合をためるパーティクルプレハブ")]
        private Transform chargeEnergyParticlePrefab;               //気合を溜めるパーティクルプレハブ

        /// <summary>
        /// Day/night pair read by AntiairGunAttackParticlePrefab.
        /// </summary>
        [SerializeField, Header("高射砲で攻撃するときのパーティクルプレハブ")]
        private Transform antiairGunAttackParticlePrefab;           //高射砲で攻撃するときのパーティクルプレハブ

        [SerializeField, Header("高射砲で攻撃するときのパーティクルプレハブ（夜）")]
        private Transform antiairGunAttackNightParticlePrefab;      //高射砲で攻撃するときのパーティクルプレハブ（夜）

        /// <summary>
        /// Returned for cutscene number 3, and that lookup also plays a plosive sound.
        /// </summary>
        [SerializeField, Header("高射砲で攻撃したときの爆発プレハブ")]
        private Transform antiairGunSmokeParticlePrefab;           //高射砲で攻撃し他時の爆発プレハブ

        [SerializeField, Header("航空機撃墜時爆発パーティクルプレハブ")]
        private Transform airplaneCrashParticlePrefab;             //航空機撃墜時爆発パーティクル

        /// <summary>
        /// Returned for cutscene number 2.
        /// </summary>
        [SerializeField, Header("対空機銃パーティクルプレハブ")]
        private Transform airplaneGunShellPrefab;                  //対空機銃プレハブ

        [SerializeField, Header("航空機制御プレハブ")]
        private Transform airplaneControllerPrefab;                //航空制御プレハブ

        [SerializeField, Header("魚雷制御プレハブ")]
        private Transform torpedoControllerPrefab;                 //魚雷制御プレハブ

        [SerializeField, Header("潜水艦魚雷発射時の泡のパーティクルプレハブ")]
        private Transform torpedoShootBubblePrefab;                //潜水艦魚雷射出時泡パーティクル

        [SerializeField, Header("駆逐艦魚雷発射時の煙のパーティクルプレハブ")]
        private Transform torpedoShootSmokePrefab;                 //駆逐艦魚雷射出時煙パーティクル

        /// <summary>
        /// Day/night pair read by TorpedoTrailParticlePrefab. The cutscene trail below is a
        /// separate field, returned for cutscene number 5 with no night check.
        /// </summary>
        [SerializeField, Header("魚雷の航跡パーティクルプレハブ")]
        private Transform torpedoTrailParticlePrefab;              //魚雷の航跡パーティクルプレハブ

        [SerializeField, Header("魚雷の航跡パーティクルプレハブ（夜）")]
        private Transform torpedoTrailNightParticlePrefab;         //魚雷の航跡パーティクルプレハブ（夜）

        [SerializeField, Header("魚雷の航跡（カットシーン用）プレハブ")]
        private Transform torpedoTrailParticleCutscenePrefab;      //魚雷の航跡（カットシーン用）プレハブ

        [SerializeField, Header("爆雷プレハブ")]
        private Transform depthChargeBulletPrefab;                 //爆雷プレハブ

        /// <summary>
        /// Day/night pair read by DepthChargeExplosionParticlePrefab.
        /// </summary>
        [SerializeField, Header("爆雷爆発パーティクルプレハブ")]
        private Transform depthChargeExplosionParticlePrefab;      //爆雷爆発パーティクルプレハブ

        [SerializeField, Header("爆雷爆発パーティクルプレハブ（夜）")]
        private Transform depthChargeExplosionNightParticlePrefab; //爆雷爆発パーティクルプレハブ（夜）

        /// <summary>
        /// Day/night pair read by SpreadOfFireParticlePrefab.
        /// </summary>
        [SerializeField, Header("延焼パーティクルプレハブ"), Space(15)]
        private Transform spreadOfFireParticlePrefab;              //延焼パーティクルプレハブ

        [SerializeField, Header("延焼パーティクルプレハブ（夜）")]
        private Transform spreadOfFireNightParticlePrefab;         //延焼パーティクルプレハブ（夜）

        [SerializeField, Header("破損パーティクルプレハブ")]
        private Transform corruptionDamageParticlePrefab;           //破損パーティクルプレハブ

        /// <summary>
        /// Returned for cutscene number 4.
        /// </summary>
        [SerializeField, Header("爆撃機の爆弾プレハブ")]
        private Transform airplaneBombPrefab;			           //爆弾パーティクルプレハブ

        /// <summary>
        /// This Header carries onto the next serialized field, so one heading sits above all
        /// eighteen trail slots. The slots form head, rear and SD groups of six, each indexed by
        /// ship category 1 to 6.
        /// </summary>
        [Header("艦艇の航跡プレハブ")]

        [SerializeField]
        private Transform shipTrailBBHeadPrefab;                    //戦艦の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailCVHeadPrefab;                    //空母の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailCAHeadPrefab;                    //重巡の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailCLHeadPrefab;                    //軽巡の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailDDHeadPrefab;                    //駆逐の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailSSHeadPrefab;                    //潜水艦の航跡（艦首）プレハブ

        [SerializeField]
        private Transform shipTrailBBRearPrefab;                    //戦艦の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailCVRearPrefab;                    //空母の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailCARearPrefab;                    //重巡の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailCLRearPrefab;                    //軽巡の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailDDRearPrefab;                    //駆逐の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailSSRearPrefab;                    //潜水艦の航跡（艦尾）プレハブ

        [SerializeField]
        private Transform shipTrailBBForSDPrefab;                    //戦艦の航跡（SD用）プレハブ

        [SerializeField]
        private Transform shipTrailCVForSDPrefab;                    //空母の航跡（SD用）プレハブ

        [SerializeField]
        private Transform shipTrailCAForSDPrefab;                    //重巡の航跡（SD用）プレハブ

        [SerializeField]
        private Transform shipTrailCLForSDPrefab;                    //軽巡の航跡（SD用）プレハブ

        [SerializeField]
        private Transform shipTrailDDForSDPrefab;                    //駆逐の航跡（SD用）プレハブ

        [SerializeField]
        private Transform shipTrailSSForSDPrefab;                    //潜水艦の航跡（SD用）プレハブ

        /// <summary>
        /// GetPrefabByNumber casts its int to this enum. Values start at 1 and count up, so 1 to 5
        /// select an effect, and 0 or anything above 5 falls to the default null branch.
        /// </summary>
        private enum CutSceneEffectType
        {
            AirPlaneCrashEffect = 1,                                //航空機撃墜ダメージエフェクト
            AntiAirGunShootEffect,                                  //対空砲発射エフェクト
            AntiAirGunSmokeEffect,                                  //対空砲爆発エフェクト
            BombModel,                                              //爆弾エフェクト
            TorpedoMovingEffect,                                    //魚雷航跡エフェクト
        }

        //電探の演出用プレハブ
        public Transform ElectoricRadarPrefab
        {
            get { return electoricRadarPrefab; }
        }

        //サーチライトのプレハブ
        public Transform SearchLightPrefab
        {
            get { return searchLightPrefab; }
        }

        //戦艦・空母用（大）
        public Transform MainCannonParticlePrefab
        {
            get
            {
                // IsNight is read from the EnvironmentManager singleton on every access and the
                // result is not cached. A read made after the environment switches to night
                // returns the night prefab.
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? mainCannonNightParticlePrefab : mainCannonParticlePrefab;
            }
        }

        //戦艦・空母用（大）SD用
        public Transform MainCannonLowParticlePrefab
        {
            get
            {
                // Same per-read night check as above, here choosing between the two SD flashes.
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? mainCannonLowNightParticlePrefab : mainCannonLowParticlePrefab;
            }
        }

        //重巡系用（中）
        public Transform MainCannonParticleMediumPrefab
        {
            get { return mainCannonParticleMediumPrefab; }
        }

        //軽巡・潜水艦用（小）
        public Transform MainCannonParticleSmallPrefab
        {
            get { return mainCannonParticleSmallPrefab; }
        }

        //駆逐艦用（極小）
        public Transform MainCannonParticleMicroPrefab
        {
            get { return mainCannonParticleMicroPrefab; }
        }

        //攻撃時の海の衝撃波エフェクト
        public Transform MainCannonSeaShockwaveParticlePrefab
        {
            get
            {
                // Picks the night shockwave while the environment reports night, otherwise the
                // daytime one.
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? mainCannonSeaShockwaveNightParticlePrefab : mainCannonSeaShockwaveParticlePrefab;
            }
        }

        //被弾・雷撃着弾用
        public Transform BombParticlePrefab
        {
            get { return bombParticlePrefab; }
        }

        //被弾・雷撃着弾用
        public Transform BombLowParticlePrefab
        {
            get { return bombLowParticlePrefab; }
        }

        //魚雷
        public Transform TorpedoMovingParticlePrefab
        {
            get { return torpedoMovingParticlePrefab; }
        }

        //魚雷が着弾したときのエフェクト
        public Transform TorpedoHitParticlePrefab
        {
            get { return torpedoHitParticlePrefab; }
        }

        //小破の時の煙
        public Transform SmallDamageSmokeParticlePrefab
        {
            get { return smallDamageSmokeParticlePrefab; }
        }

        //中破の時の煙
        public Transform MiddleDamageSmokeParticlePrefab
        {
            get { return middleDamageSmokeParticlePrefab; }
        }

        //大破の時の煙
        public Transform LargeDamageSmokeParticlePrefab
        {
            get { return largeDamageSmokeParticlePrefab; }
        }

        //水柱パーティクルプレハブ
        public Transform WaterColumnParticlePrefab
        {
            get
            {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? waterColumnNightParticlePrefab : waterColumnParticlePrefab;
            }
        }

        //水渦パーティクルプレハブ
        public Transform WaterVortexParticlePrefab
        {
            get { return waterVortexParticlePrefab; }
        }

        //撃沈時爆発パーティクルプレハブ
        public Transform SinkExplosionParticlePrefab
        {
            get
            {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? sinkExplosionNightParticlePrefab : sinkExplosionParticlePrefab;
            }
        }
        //撃沈時水渦パーティクルプレハブ
        public Transform SinkingReverberationParticlePrefab
        {
            get { return sinkingReverberationParticlePrefab; }
        }

        //気合を溜めるパーティクルプレハブ
        public Transform ChargeEnergyParticlePrefab
        {
            get { return chargeEnergyParticlePrefab; }
        }

        //対空機銃パーティクルプレハブ
        public Transform AntiairGunAttackParticlePrefab
        {
            get {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? antiairGunAttackNightParticlePrefab : antiairGunAttackParticlePrefab;
            }
        }

        //対空機銃プレハブ
        public Transform AirplaneGunShellPrefab
        {
            get { return airplaneGunShellPrefab; }
        }

        //高射砲爆発プレハブ
        public Transform AntiairGunSmokeParticlePrefab
        {
            get { return antiairGunSmokeParticlePrefab; }
        }

        //航空機撃墜時爆発
        public Transform AirplaneCrashParticlePrefab
        {
            get { return airplaneCrashParticlePrefab; }
        }

        //航空機制御プレハブ
        public Transform AirplaneControllerPrefab
        {
            get { return airplaneControllerPrefab; }
        }

        //魚雷制御プレハブ
        public Transform TorpedoControllerPrefab
        {
            get { return torpedoControllerPrefab; }
        }

        //潜水艦魚雷射出時泡プレハブ
        public Transform TorpedoShootBubblePrefab
        {
            get { return torpedoShootBubblePrefab; }
        }

        //駆逐艦魚雷射出時煙プレハブ
        public Transform TorpedoShootSmokePrefab
        {
            get { return torpedoShootSmokePrefab; }
        }

        //魚雷航跡プレハブ
        public Transform TorpedoTrailParticlePrefab
        {
            get
            {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? torpedoTrailNightParticlePrefab : torpedoTrailParticlePrefab;
            }
        }

        //魚雷航跡プレハブ（カットシーン用）
        public Transform TorpedoTrailParticleCutscenePrefab
        {
            get { return torpedoTrailParticleCutscenePrefab; }
        }

        //爆雷プレハブ
        public Transform DepthChargeBulletPrefab
        {
            get { return depthChargeBulletPrefab; }
        }

        //爆雷爆発プレハブ
        public Transform DepthChargeExplosionParticlePrefab
        {
            get
            {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? depthChargeExplosionNightParticlePrefab : depthChargeExplosionParticlePrefab;
            }
        }

        //延焼パーティクル
        public Transform SpreadOfFireParticlePrefab
        {
            get
            {
                return (SingletonMonoBehaviour<EnvironmentManager>.Instance.IsNight()) ? spreadOfFireNightParticlePrefab : spreadOfFireParticlePrefab;
            }
        }

        //破損パーティクルプレファブ
        public Transform CorruptionDamageParticlePrefab
        {
            get { return corruptionDamageParticlePrefab; }
        }

        //爆撃機の爆弾プレファブ（カットシーン用）
        public Transform AirplaneBombPrefab
        {
            get { return airplaneBombPrefab; }
        }

        //艦種番号から航跡（艦首）プレハブゲッタ
        public Transform GetShipTrailHeadPrefab(int category)
        {
            // Categories 1 to 6 map in order to the battleship, carrier, heavy cruiser, light
            // cruiser, destroyer and submarine head trails. Any other number, 0 included, returns
            // null, so callers must handle a missing trail.
            switch (category)
            {
                case 1:
                    return shipTrailBBHeadPrefab;
                case 2:
                    return shipTrailCVHeadPrefab;
                case 3:
                    return shipTrailCAHeadPrefab;
                case 4:
                    return shipTrailCLHeadPrefab;
                case 5:
                    return shipTrailDDHeadPrefab;
                case 6:
                    return shipTrailSSHeadPrefab;
                default:
                    return null;
            }
        }

        //艦種番号から航跡（艦尾）プレハブゲッタ
        public Transform GetShipTrailRearPrefab(int category)
        {
            // Uses the same category numbering as GetShipTrailHeadPrefab, so the head and rear
            // trails for one ship come from the same number.
            switch (category)
            {
                case 1:
                    return shipTrailBBRearPrefab;
                case 2:
                    return shipTrailCVRearPrefab;
                case 3:
                    return shipTrailCARearPrefab;
                case 4:
                    return shipTrailCLRearPrefab;
                case 5:
                    return shipTrailDDRearPrefab;
                case 6:
                    return shipTrailSSRearPrefab;
                default:
                    return null;
            }
        }

        //艦種番号から航跡（SD用）プレハブゲッタ
        public Transform GetShipTrailForSDPrefab(int category)
        {
            // Same numbering again; for example, category 5 returns the destroyer SD trail and
            // category 7 returns null.
            switch (category)
            {
                case 1:
                    return shipTrailBBForSDPrefab;
                case 2:
                    return shipTrailCVForSDPrefab;
                case 3:
                    return shipTrailCAForSDPrefab;
                case 4:
                    return shipTrailCLForSDPrefab;
                case 5:
                    return shipTrailDDForSDPrefab;
                case 6:
                    return shipTrailSSForSDPrefab;
                default:
                    return null;
            }
        }

        /// <summary>
        /// カットシーン内でエフェクトを作る
        /// </summary>
        public Transform GetPrefabByNumber(int number)
        {
            // The int is cast straight to the enum with no range check, so negatives, 0 and values
            // above 5 reach default and return null. None of the five properties returned here has
            // a night variant.
            switch((CutSceneEffectType) number){
                case CutSceneEffectType.AirPlaneCrashEffect:
                    return BombParticlePrefab;
                case CutSceneEffectType.AntiAirGunShootEffect:
                    return AirplaneGunShellPrefab;
                case CutSceneEffectType.AntiAirGunSmokeEffect:
                    // Looking up number 3 plays the plosive sound as a side effect before
                    // returning the smoke prefab, so each call plays it once even if the caller
                    // never spawns the prefab.
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayPlosiveSound();
                    return AntiairGunSmokeParticlePrefab;
                case CutSceneEffectType.BombModel:
                    return AirplaneBombPrefab;
                case CutSceneEffectType.TorpedoMovingEffect:
                    return TorpedoTrailParticleCutscenePrefab;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 主砲を撃ったときのパーティクル
        /// </summary>
        public Transform GetCannonAttackPrefab(int category)
        {
            // Category 1 uses the night-aware large flash, and 3, 4 and 5 the medium, small and
            // micro flashes. Categories 2 and 6, carrier and submarine in the trail numbering,
            // have no case and get null.
            switch (category)
            {
                //戦艦：
                case 1:
                    return MainCannonParticlePrefab;
                //重巡：
                case 3:
                    return MainCannonParticleMediumPrefab;
                //軽巡：
                case 4:
                    return MainCannonParticleSmallPrefab;
                //駆逐艦：
                case 5:
                    return MainCannonParticleMicroPrefab;
                default:
                    return null;
            }
        }
    }
}
