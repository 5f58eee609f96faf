/*
 * Holds the SoundData entries the battle scene plays; they are chosen in the Inspector on an asset
 * created from the ScriptableObject/Battle/BattleSoundData menu. Each private serialized field is
 * exposed by a read-only property with no logic, and BattleSoundEffectManager reads those
 * properties to pass the entries on to SoundManager. No code here writes the fields, so the
 * mapping is changed by editing the asset.
 */
using UnityEngine;
using VELBEVEX.Sound;

namespace Marine.Battle {
  /// <summary>
  /// Sound の既存 soundData リストからどれを使うか Inspector で紐づける 
  /// </summary>
  [CreateAssetMenu(menuName = "ScriptableObject/Battle/BattleSoundData", fileName = "BattleSoundData", order = 1)]
  public class BattleSoundScriptableObject : ScriptableObject {

    /// <summary>
    /// Read through SlideSound by PlaySlideSound, which serves both the opening and the closing of
    /// a battle, so one entry covers both moments.
    /// </summary>
    [SerializeField]
    [Header("戦闘開始／戦闘終了の音")]
    private SoundData slideSound;

    /// <summary>
    /// Read by PlaySailingSound. This is the only entry whose AudioSource the manager keeps, so it
    /// is the one StopSailingSound can halt.
    /// </summary>
    [SerializeField]
    [Header("艦が波を割って進む音")]
    private SoundData sailingSound;

    /// <summary>
    /// Read by PlayUnderwaterSound, the submarine counterpart of the sailing entry; its source is
    /// not kept by the manager.
    /// </summary>
    [SerializeField]
    [Header("潜水艦の水中推進")]
    private SoundData underwaterSound;

    [SerializeField]
    [Header("トンツー音")]
    private SoundData morsecodeSound;

    /// <summary>
    /// Read by PlayLoseSound, which routes it to SoundManager.PlayJingle instead of PlaySe. This
    /// entry therefore goes down a different playback path from every other one in this asset.
    /// </summary>
    [SerializeField]
    [Header("戦闘敗北ジングル")]
    private SoundData loseSound;

    /// <summary>
    /// Paired with bigCannonSound; the manager offers one Play method per calibre, so the caller
    /// picks the entry by gun size.
    /// </summary>
    [SerializeField]
    [Header("小口径砲撃")]
    private SoundData smallCannonSound;

    [SerializeField]
    [Header("大口径砲撃")]
    private SoundData bigCannonSound;

    /// <summary>
    /// Paired with bigHitSound, and criticalHitSound is a third, separate hit entry; the manager
    /// never chooses among them by itself.
    /// </summary>
    [SerializeField]
    [Header("小爆発（被弾）")]
    private SoundData smallHitSound;

    [SerializeField]
    [Header("大爆発（被弾）")]
    private SoundData bigHitSound;

    [SerializeField]
    [Header("クリティカルダメージ")]
    private SoundData criticalHitSound;

    [SerializeField]
    [Header("水柱の音")]
    private SoundData waterColumnSound;

    /// <summary>
    /// Numbered 1 for the surface variant; torpedoProm2Sound is the underwater one. The Fire1 and
    /// Fire2 fields below follow the same numbering.
    /// </summary>
    [SerializeField]
    [Header("魚雷水上推進の音")]
    private SoundData torpedoProm1Sound;

    [SerializeField]
    [Header("魚雷水中推進の音")]
    private SoundData torpedoProm2Sound;

    [SerializeField]
    [Header("魚雷／爆雷射出の音")]
    private SoundData torpedoFire1Sound;

    [SerializeField]
    [Header("水中魚雷発射の音")]
    private SoundData torpedoFire2Sound;

    /// <summary>
    /// Single-aircraft entry; propellerFormSound is used instead for a formation. Each has its own
    /// Play method in the manager.
    /// </summary>
    [SerializeField]
    [Header("戦闘機単騎飛行の音")]
    private SoundData propellerSingleSound;

    [SerializeField]
    [Header("編隊飛行の音")]
    private SoundData propellerFormSound;

    /// <summary>
    /// bombFireSound is the release from the bomber and bombFallSound the fall, so a bombing run
    /// can play them one after the other.
    /// </summary>
    [SerializeField]
    [Header("爆撃機から爆撃投下音")]
    private SoundData bombFireSound;

    [SerializeField]
    [Header("爆弾投下音")]
    private SoundData bombFallSound;

    [SerializeField]
    [Header("対空機銃射撃音")]
    private SoundData machineGunSound;

    [SerializeField]
    [Header("高射砲炸裂音")]
    private SoundData plosiveSound;

    /// <summary>
    /// Read by PlayGearRotationSound; like most entries here, its AudioSource is returned to the
    /// caller and not kept by the manager.
    /// </summary>
    [SerializeField]
    [Header("主砲旋回音")]
    private SoundData gearRotationSound;


    /// <summary>
    /// 戦闘開始／戦闘終了の音
    /// </summary>
    public SoundData SlideSound { get { return slideSound; } }

    /// <summary>
    /// 艦が波を割って進む音
    /// </summary>
    public SoundData SailingSound { get { return sailingSound; } }

    /// <summary>
    /// 潜水艦の水中推進
    /// </summary>
    public SoundData UnderwaterSound { get { return underwaterSound; } }

    /// <summary>
    /// トンツー音
    /// </summary>
    public SoundData MorsecodeSound { get { return morsecodeSound; } }

    /// <summary>
    /// 戦闘敗北ジングル
    /// </summary>
    public SoundData LoseSound { get { return loseSound; } }

    /// <summary>
    /// 小口径砲撃音
    /// </summary>
    public SoundData SmallCannonSound { get { return smallCannonSound; } }

		/// <summary>
		/// 大口径砲撃
		/// </summary>
    public SoundData BigCannonSound { get { return bigCannonSound; } }

    /// <summary>
    /// 小爆発（被弾）
    /// </summary>
    public SoundData SmallHitSound { get { return smallHitSound; } }

    /// <summary>
    /// 大爆発（被弾）
    /// </summary>
    public SoundData BigHitSound { get { return bigHitSound; } }

		/// <summary>
		/// クリティカルダメージ
		/// </summary>
    public SoundData CriticalHitSound { get { return criticalHitSound; } }

		/// <summary>
		/// 水柱の音
		/// </summary>
    public SoundData WaterColumnSound { get { return waterColumnSound; } }

    /// <summary>
    /// 魚雷水上推進の音
    /// </summary>
    public SoundData TorpedoProm1Sound { get { return torpedoProm1Sound; } }

    /// <summary>
    /// 魚雷水中推進の音
    /// </summary>
    public SoundData TorpedoProm2Sound { get { return torpedoProm2Sound; } }

    /// <summary>
    /// 魚雷／爆雷発射の音（水上）
    /// </summary>
    public SoundData TorpedoFire1Sound { get { return torpedoFire1Sound; } }

    /// <summary>
    /// 水中魚雷発射の音
    /// </summary>
    public SoundData TorpedoFire2Sound { get { return torpedoFire2Sound; } }


    /// <summary>
    /// 戦闘機単騎飛行の音
    /// </summary>
    public SoundData PropellerSingleSound { get { return propellerSingleSound; } }

    /// <summary>
    /// 編隊飛行の音
    /// </summary>
    public SoundData PropellerFormSound { get { return propellerFormSound; } }


    /// <summary>
    /// 爆撃機から爆撃投下音
    /// </summary>
    public SoundData BombFireSound { get { return bombFireSound; } }

    /// <summary>
    /// 爆弾投下音
    /// </summary>
    public SoundData BombFallSound { get { return bombFallSound; } }

    /// <summary>
    /// 対空機銃射撃音
    /// </summary>
    public SoundData MachineGunSound { get { return machineGunSound; } }

    /// <summary>
    /// 高射砲炸裂音
    /// </summary>
    public SoundData PlosiveSound { get { return plosiveSound; } }

		/// <summary>
		/// 主砲旋回音
		/// </summary>
    public SoundData GearRotationSound { get { return gearRotationSound; } }
  }
}
