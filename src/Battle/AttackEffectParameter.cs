/*
 * A ScriptableObject asset that holds the timing and size values for attack effects in battle:
 * target arrows and marks, shells, aircraft, torpedoes, depth charges, damage numbers, HP bars,
 * sinking and camera shake. Designers edit each value in the Unity inspector through a private
 * serialized field. Code reads the values through a matching getter-only property. The class holds
 * no logic and no state beyond these numbers, so a single asset instance can be shared by every
 * attack sequence that reads it.
 */
using UnityEngine;

namespace Marine.Battle
{
    /// <summary>
    /// バトルで使用する、攻撃時エフェクトタイミング
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/Battle/AttackEffectParameter", fileName = "AttackEffectParameter", order = 9999)]
    public class AttackEffectParameter : ScriptableObject
    {
		/// <summary>
		/// Range only limits the inspector slider and does not clamp values set any other way. Once
		/// an asset has been saved, its stored values replace these initializers, so changing a
		/// default here leaves existing assets unchanged.
		/// </summary>
		[SerializeField, Range(0, 2), Header("攻撃艦から表示される矢印の移動時間")]
		private float durationArrowMove = 0.5f;                     // 攻撃艦から表示される矢印の移動時間
		[SerializeField, Range(0, 2), Header("ターゲットマークが出るまでの時間")]
		private float durationBeforeTargetMark = 0.25f;             // ターゲットマークが出るまでの時間
		[SerializeField, Range(0, 2), Header("ターゲットマークのフェードイン／アウト時間")]
		private float durationTargetMarkFade = 0.25f;               // ターゲットマークのフェードイン／アウト時間
		[SerializeField, Range(0, 2), Header("ターゲットマークが残る時間")]
		private float durationTargetMarkStay = 0.5f;                // ターゲットマークが残る時間
		[SerializeField, Range(0, 2), Header("ターゲットマーク表示開始後 HPバー表示開始までのディレイ")]
		private float delayBeforeShowHpBar = 0.1f;                  // ターゲットマーク表示開始後 HPバー表示開始までのディレイ

		/// <summary>
		/// Space(20) adds a visual gap in the inspector before the shooting-related group. It has
		/// no effect at runtime.
		/// </summary>
		[SerializeField, Space(20), Range(0, 2), Header("発射パーティクルが出るまでの時間")]
		private float durationBeforeShootParticle = 1.0f;           // 発射パーティクルが出るまでの時間
		[SerializeField, Range(0, 2), Header("弾が発射されるまでの時間")]
		private float durationBeforeShoot = 0.5f;                   // 弾が発射されるまでの時間
		/// <summary>
		/// This slider is narrower than its neighbours (0 to 1 instead of 0 to 2). Per its header,
		/// it is the wait before the second set of shells is fired.
		/// </summary>
		[SerializeField, Range(0, 1), Header("2セット目の弾が発射されるまでの時間")]
		private float delayBeforeSecondShot = 0.2f;					// 2セット目の弾が発射されるまでの時間
		[SerializeField, Range(0, 2), Header("弾が発射後、ターゲットに到達するまでの時間")]
		private float durationOfBulletMove = 0.5f;                  // 弾が発射後、ターゲットに到達するまでの時間
		/// <summary>
		/// This is a height, not a time, so its 0 to 10 range differs from the timing fields around
		/// it. Per the header, it is the highest point of the shell's arc.
		/// </summary>
		[SerializeField, Range(0, 10), Header("弾の最高点高さ")]
		private float bulletJumpHeight = 2.0f;                      // 弾の最高点高さ

		[SerializeField, Range(0, 2), Header("航空機攻撃で、航空機移動開始前のディレイ")]
		private float durationBeforeAirplaneAttack = 0.2f;          // 航空機攻撃で、航空機移動開始前のディレイ
		[SerializeField, Range(0, 2), Header("航空機攻撃で、航空機が動き始めた後次のステップ（着弾など）までのディレイ")]
		private float delayAfterAirplaneStartToMove = 0.4f;         // 航空機攻撃で、航空機が動き始めた後次のステップ（着弾など）までのディレイ

		/// <summary>
		/// The lower bound of 1 means the inspector cannot set this aircraft height to zero.
		/// </summary>
		[SerializeField, Range(1, 10), Header("航空機攻撃で、航空機の高さ")]
		private float airplaneAttackHeight = 3.0f;                  // 航空機攻撃で、航空機の高さ
		/// <summary>
		/// Per the header, 0 puts the aircraft's start point directly above the attacking ship, and
		/// larger values move it further toward the near side. The end-position field below works
		/// the same way relative to the target ship.
		/// </summary>
		[SerializeField, Range(0, 10), Header("航空機攻撃で、航空機開始位置をどのぐらい手前にするか。0なら攻撃艦の真上")]
		private float airplaneAttackStartPos = 1.5f;                // 航空機攻撃で、航空機開始位置をどのぐらい手前にするか。0なら攻撃艦の真上
		[SerializeField, Range(0, 10), Header("航空機攻撃で、航空機終了位置をどのぐらい奥にするか。0なら対象艦の真上")]
		private float airplaneAttackEndPos = 7.5f;                  // 航空機攻撃で、航空機終了位置をどのぐらい奥にするか。0なら対象艦の真上
		/// <summary>
		/// Despite the name "Speed", the header describes this as the time the aircraft takes to
		/// fly from start to end. The lower bound of 0.1 keeps it above zero in the inspector.
		/// </summary>
		[SerializeField, Range(0.1f, 5), Header("航空機攻撃で、航空機が始点から終点まで飛ぶ時間")]
		private float airplaneMoveSpeed = 1.4f;                    // 航空機攻撃で、航空機が始点から終点まで飛ぶ時間

		/// <summary>
		/// The minimum is 0.05 rather than 0, so the torpedo pre-fire delay cannot be set to zero
		/// from the inspector.
		/// </summary>
		[SerializeField, Range(0.05f, 5), Header("魚雷攻撃で、発射前のディレイ")]
		private float durationBeforeTorpedoAttack = 0.1f;			// 魚雷攻撃で、発射前のディレイ
		/// <summary>
		/// Like the aircraft value, this is labelled a speed but its header describes the travel
		/// time from start to end point.
		/// </summary>
		[SerializeField, Range(0.1f, 5), Header("魚雷攻撃で、魚雷が始点から終点まで動く時間")]
		private float torpedoMoveSpeed = 1.2f;                     // 魚雷攻撃で、魚雷が始点から終点まで動く時間
		[SerializeField, Range(0.1f, 5), Header("魚雷攻撃で、魚雷が動き始めた後次のステップまでのディレイ")]
		private float delayAfterTorpedoStartToMove = 0.8f;         // 魚雷攻撃で、魚雷が動き始めた後次のステップまでのディレイ

		/// <summary>
		/// This is the only depth charge value. Per the header, it is the wait after the charge is
		/// dropped before the next step.
		/// </summary>
		[SerializeField, Range(0.1f, 5), Header("爆雷攻撃で、透過された後次のステップまでのディレイ")]
		private float delayAfterDepthChargeDropped = 0.2f;							// 爆雷攻撃で、透過された後次のステップまでのディレイ

		/// <summary>
		/// Space(20) separates the damage-number and HP-bar timings from the attack timings in the
		/// inspector.
		/// </summary>
		[SerializeField, Space(20), Range(0, 2), Header("ダメージが表示されるまでの時間")]
		private float durationBeforeDamageText = 0.25f;             // ダメージが表示されるまでの時間
		[SerializeField, Range(0, 5), Header("ダメージが動かずに表示されている時間")]
		private float durationOfDamageTextStay = 0.5f;              // ダメージが動かずに表示されている時間
		[SerializeField, Range(0, 5), Header("ダメージが上に動いてフェードする時間")]
		private float durationOfDamageTextUp = 2.0f;                // ダメージが上に動いてフェードする時間

		/// <summary>
		/// Per the headers, FG is the blue bar that shrinks and BG is the red bar that fades out
		/// afterwards.
		/// </summary>
		[SerializeField, Range(0, 2), Header("HPバーの青が減る時間")]
		private float durationOfHpFGDecrease = 0.5f;                // HPバーの青が減る時間
		[SerializeField, Range(0, 2), Header("HPバーの赤がフェードアウトする時間")]
		private float durationOfHpBGFadeOut = 0.5f;                 // HPバーの赤がフェードアウトする時間
		[SerializeField, Range(0, 10), Header("HPバーが減り終わってから消えるまでの時間")]
		private float durationOfHpBarStay = 2.0f;                   // HPバーが減り終わってから消えるまでの時間

		[SerializeField, Range(0, 3), Header("沈没するときに、着弾してからの待ち時間")]
		private float delayBeforeSinking = 1f;                          // 沈没するときに、着弾してからの待ち時間

		/// <summary>
		/// Turret rotation has a minimum of 0.5 seconds, higher than the other timing fields.
		/// </summary>
		[SerializeField, Range(0.5f, 10), Header("砲座が回転する時間")]
		private float durationBaseRotationShot = 3f;					// 砲座が回転する時間
		[SerializeField, Range(0.1f, 5), Header("砲撃間の待ち時間")]
		private float delayBetweenShot = 1.5f;							// 砲撃間の待ち時間
		[SerializeField, Range(0, 5), Header("砲撃の際のカメラの揺れ時間")]
		private float durationOfCameraShakeShot = 1f;					// 砲撃の際のカメラの揺れ時間
		/// <summary>
		/// Shake for firing and shake for being hit each have their own duration and strength.
		/// Intensity is a strength value, not seconds.
		/// </summary>
		[SerializeField, Range(0.1f, 20), Header("砲撃の際のカメラの揺れの強さ")]
		private float intensityOfCameraShakeShot = 6f;					// 砲撃の際のカメラの揺れの強さ
		[SerializeField, Range(0, 5), Header("被弾したときのカメラの揺れ時間")]
		private float durationOfCameraShakeHit = 4f;					// 被弾したときのカメラの揺れ時間
		[SerializeField, Range(0.1f, 5), Header("被弾したときのカメラの揺れの強さ")]
		private float intensityOfCameraShakeHit = 8f;					// 被弾したときのカメラの揺れの強さ

		/// <summary>
		/// Every property below only returns its backing field and has no setter. These values can
		/// be changed only through the asset itself, not through this type at runtime.
		/// </summary>
		public float DurationArrowMove
		{
			get { return durationArrowMove; }
		}
		public float DurationBeforeTargetMark
		{
			get { return durationBeforeTargetMark; }
		}
		public float DurationTargetMarkFade
		{
			get { return durationTargetMarkFade; }
		}
		public float DurationTargetMarkStay
		{
			get { return durationTargetMarkStay; }
		}
		public float DelayBeforeShowHpBar
		{
			get { return delayBeforeShowHpBar; }
		}
		public float DurationBeforeShootParticle
		{
			get { return durationBeforeShootParticle; }
		}
		public float DurationBeforeShoot
		{
			get { return durationBeforeShoot; }
		}
		public float DelayBeforeSecondShot
		{
			get { return delayBeforeSecondShot; }
		}
		public float DurationOfBulletMove
		{
			get { return durationOfBulletMove; }
		}
		public float BulletJumpHeight
		{
			get { return bulletJumpHeight; }
		}
		public float DurationBeforeAirplaneAttack
		{
			get { return durationBeforeAirplaneAttack; }
		}
		public float DelayAfterAirplaneStartToMove
		{
			get { return delayAfterAirplaneStartToMove; }
		}
		public float AirplaneAttackHeight
		{
			get { return airplaneAttackHeight; }
		}
		public float AirplaneAttackStartPos
		{
			get { return airplaneAttackStartPos; }
		}
		public float AirplaneAttackEndPos
		{
			get { return airplaneAttackEndPos; }
		}
		public float AirplaneMoveSpeed
		{
			get { return airplaneMoveSpeed; }
		}
		public float DurationBeforeTorpedoAttack
		{
			get { return durationBeforeTorpedoAttack; }
		}
		public float TorpedoMoveSpeed
		{
			get { return torpedoMoveSpeed; }
		}
		public float DelayAfterTorpedoStartToMove
		{
			get { return delayAfterTorpedoStartToMove; }
		}

		public float DelayAfterDepthChargeDropped
		{
			get { return delayAfterDepthChargeDropped; }
		}

		public float DurationBeforeDamageText
		{
			get { return durationBeforeDamageText; }
		}
		public float DurationOfDamageTextStay
		{
			get { return durationOfDamageTextStay; }
		}
		public float DurationOfDamageTextUp
		{
			get { return durationOfDamageTextUp; }
		}
		public float DurationOfHpFGDecrease
		{
			get { return durationOfHpFGDecrease; }
		}
		public float DurationOfHpBGFadeOut
		{
			get { return durationOfHpBGFadeOut; }
		}
		public float DurationOfHpBarStay
		{
			get { return durationOfHpBarStay; }
		}
		public float DelayBeforeSinking
		{
			get { return delayBeforeSinking; }
		}

		public float DurationBaseRotationShot
		{
			get { return durationBaseRotationShot; }
		}
		public float DelayBetweenShot
		{
			get { return delayBetweenShot; }
		}
		public float DurationOfCameraShakeShot
		{
			get { return durationOfCameraShakeShot; }
		}
		public float IntensityOfCameraShakeShot
		{
			get { return intensityOfCameraShakeShot; }
		}
		public float DurationOfCameraShakeHit
		{
			get { return durationOfCameraShakeHit; }
		}
		public float IntensityOfCameraShakeHit
		{
			get { return intensityOfCameraShakeHit; }
		}
    }
}
