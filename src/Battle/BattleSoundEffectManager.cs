/*
 * Plays battle sounds by looking up a SoundData entry in one shared BattleSoundScriptableObject
 * asset and passing it to the global SoundManager singleton. Each Play method reads a single
 * property of that asset and returns whatever AudioSource SoundManager hands back, so callers can
 * keep or stop the source themselves. Only the sailing sound's source is held here, so
 * StopSailingSound can end it without the caller keeping a reference.
 */
using UnityEngine;
using VELBEVEX.Sound;

namespace Marine.Battle {
  /// <summary>
  /// 戦闘関係のサウンドエフェクトを管理する
  /// </summary>
  public class BattleSoundEffectManager : SingletonMonoBehaviour<BattleSoundEffectManager> {

    /// <summary>
    /// Asset that maps each battle sound to a SoundData entry. It must be assigned in the
    /// Inspector, because every Play method reads one of its properties and would throw on a null
    /// reference.
    /// </summary>
    [SerializeField]
    protected BattleSoundScriptableObject battleSoundData;
    /// <summary>
    /// Set only by PlaySailingSound and cleared only by StopSailingSound, so it tracks the most
    /// recent sailing source. A second PlaySailingSound call replaces the reference without
    /// stopping the first source.
    /// </summary>
    private AudioSource sailingSound; // 航行音

    /// <summary>
    /// 戦闘開始／戦闘終了の音
    /// </summary>
    public AudioSource PlaySlideSound() {
      // The same entry serves both the start and the end of a battle, so the caller decides which
      // moment it marks; the AudioSource is returned unchanged.
      return SoundManager.Instance.PlaySe(battleSoundData.SlideSound);
    }

    /// <summary>
    /// 艦が波を割って進む音
    /// </summary>
    public AudioSource PlaySailingSound() {
      // The source is stored before it is returned, which is what lets StopSailingSound find it
      // later.
      sailingSound = SoundManager.Instance.PlaySe(battleSoundData.SailingSound);
      return sailingSound;
    }

    public void StopSailingSound() {
      // Nothing happens if no sailing sound was started or it has already finished. In the
      // finished case the reference stays until the next PlaySailingSound replaces it.
      if (sailingSound != null && sailingSound.isPlaying) {
        sailingSound.Stop();
        // Clearing the reference makes a repeated StopSailingSound call do nothing.
        sailingSound = null;
      }
    }

    /// <summary>
    /// 潜水艦の水中推進
    /// </summary>
    public AudioSource PlayUnderwaterSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.UnderwaterSound);
    }

    /// <summary>
    /// トンツー音
    /// </summary>
    public AudioSource PlayMorseCodeSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.MorsecodeSound);
    }

    /// <summary>
    /// 戦闘敗北ジングル
    /// </summary>
    public AudioSource PlayLoseSound() {
      // Unlike every other method here, the defeat sound goes through PlayJingle rather than
      // PlaySe, so it follows SoundManager's jingle path.
      return SoundManager.Instance.PlayJingle(battleSoundData.LoseSound);
    }

    /// <summary>
    /// 小口径砲撃
    /// </summary>
    public AudioSource PlaySmallCannonSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.SmallCannonSound);
    }

    /// <summary>
    ///大口径砲撃
    /// </summary>
    public AudioSource PlayBigCannonSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.BigCannonSound);
    }

    /// <summary>
    /// 小爆発（被弾）
    /// </summary>
    public AudioSource PlaySmallHitSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.SmallHitSound);
    }

    /// <summary>
    /// 大爆発（被弾）
    /// </summary>
    public AudioSource PlayBigHitSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.BigHitSound);
    }

    /// <summary>
    /// クリティカルダメージ
    /// </summary>
    public AudioSource PlayCriticalHitSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.CriticalHitSound);
    }

    /// <summary>
    /// 水柱の音
    /// </summary>
    public AudioSource PlayWaterColumnSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.WaterColumnSound);
    }

    /// <summary>
    ///魚雷水上推進の音
    /// </summary>
    public AudioSource PlayTorpedoProm1Sound() {
      // The numbered torpedo methods come in pairs: 1 is the above-water variant and 2 the
      // underwater one, for both the running and the launching sounds.
      return SoundManager.Instance.PlaySe(battleSoundData.TorpedoProm1Sound);
    }

    /// <summary>
    /// 魚雷水中推進の音
    /// </summary>
    public AudioSource PlayTorpedoProm2Sound() {
      return SoundManager.Instance.PlaySe(battleSoundData.TorpedoProm2Sound);
    }

    /// <summary>
    /// 魚雷／爆雷射出の音（水上）
    /// </summary>
    public AudioSource PlayTorpedoFire1Sound() {
      return SoundManager.Instance.PlaySe(battleSoundData.TorpedoFire1Sound);
    }

    /// <summary>
    /// 水中魚雷発射の音
    /// </summary>
    public AudioSource PlayTorpedoFire2Sound() {
      return SoundManager.Instance.PlaySe(battleSoundData.TorpedoFire2Sound);
    }

    /// <summary>
    /// 戦闘機単騎飛行の音
    /// </summary>
    public AudioSource PlayPropellerSingleSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.PropellerSingleSound);
    }

    /// <summary>
    /// 編隊飛行の音
    /// </summary>
    public AudioSource PlayPropellerFormSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.PropellerFormSound);
    }

    /// <summary>
    ///爆撃機から爆撃投下音
    /// </summary>
    public AudioSource PlayBombFireSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.BombFireSound);
    }

    /// <summary>
    /// 爆弾投下音
    /// </summary>
    public AudioSource PlayBombFallSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.BombFallSound);
    }

    /// <summary>
    /// 対空機銃射撃音
    /// </summary>
    public AudioSource PlayMachinegunSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.MachineGunSound);
    }

    /// <summary>
    /// 高射砲炸裂音
    /// </summary>
    public AudioSource PlayPlosiveSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.PlosiveSound);
    }

    /// <summary>
    /// 主砲旋回音
    /// </summary>
    public AudioSource PlayGearRotationSound() {
      return SoundManager.Instance.PlaySe(battleSoundData.GearRotationSound);
    }

  }
  
}
