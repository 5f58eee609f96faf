/*
 * Sets the start rotation of each listed particle system once, in Awake, from this object's world
 * yaw.
 */
using UnityEngine;

namespace Marine.Battle {
  /// <summary>
  /// 艦の引き波エフェクトを艦体の傾きに影響されずに水平に描画する
  /// </summary>
  public class TrailParticleRotator : MonoBehaviour {

    [SerializeField]
    private ParticleSystem[] targetArray;

    private void Awake() {

      Vector3 euler = this.transform.eulerAngles;

      foreach (ParticleSystem target in targetArray) {
        // startRotation is in radians. A yaw of 90° gives 270 − 90 = 180°, about 3.14 rad; later
        // turns of the object are not applied.
        ParticleSystem.MinMaxCurve parts = new ParticleSystem.MinMaxCurve((270f - euler.y) * Mathf.Deg2Rad);
        ParticleSystem.MainModule main = target.main;
        main.startRotation = parts;
      }

    }

  }
}
