/*
 * Builds DOTween sequences that stage the battle's attack visuals: muzzle flashes and shells,
 * aircraft passes, torpedoes, depth charges, hit and miss effects, damage smoke and sinking. The
 * attack methods spawn effects toward the receiver. The hit methods wait DurationOfBulletMove
 * before spawning, so the caller decides how they line up with the shot. Spawned objects hang
 * under this singleton's transform or the receiver and are destroyed by tween callbacks or timed
 * Destroy calls. Prefabs come from effectPrefabs and timings from attackEffectParameter, both set
 * in the inspector. GetDepthChargeAttackSequence and CreateMissWaterPillar call Play themselves;
 * the other returned sequences do not.
 */
using System;
using DG.Tweening;
using Marine.Battle.Logic;
using Marine.Battle.Model;
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using Unity.Linq;
using System.Linq;

namespace Marine.Battle
{
	/// <summary>
	/// 艦隊の攻撃表現を行うクラス
	/// </summary>
	public class AttackEffect : SingletonMonoBehaviour<AttackEffect>
	{
		#region インスペクター
		//通常、榴弾、徹甲弾プレハブ
		[SerializeField]
		[Header("通常の砲撃弾プレハブ")]
		Transform normalCannonBulletPrefab;

		[SerializeField]
		[Header("榴弾プレハブ")]
		Transform granadeCannonBulletPrefab;

		[SerializeField]
		[Header("徹甲弾プレハブ")]
		Transform armorPiercingBulletPrefab;

		[SerializeField]
		protected BattleEffectScriptableObject effectPrefabs;

		[SerializeField]
		AttackEffectParameter attackEffectParameter;
		#endregion インスペクター

		#region プロパティ
		public BattleEffectScriptableObject EffectPrefabs { get { return this.effectPrefabs; } }
		public AttackEffectParameter AttackEffectParameter { get { return this.attackEffectParameter; } }
		#endregion プロパティ

		#region 弾の発射関係（主砲、雷撃）
		/// <summary>
		/// 砲撃を放った際の表現
		/// </summary>
		public Sequence GetCannonShootSequence(BattleLogicShipData shipData, Transform attackerTr, Transform receiverTr)
		{
			var model = this.GetBattleShipModelFromTr(attackerTr);
			var bulletCount = model.CannonBarrelCount;
			// A model that reports zero barrels still fires one shell, so the loop below always
			// spawns at least one bullet.
			if (bulletCount == 0)
			{
				bulletCount = 1;
			}

			//弾のプレハブを判定する
			Transform bulletPrefab = this.normalCannonBulletPrefab;

			// Armor-piercing takes priority when the ship has both bullet flags.
			if (shipData.HasArmorPiercingBullet)
			{
				bulletPrefab = this.armorPiercingBulletPrefab;
			}
			else if (shipData.HasGranadeBullet)
			{
				bulletPrefab = granadeCannonBulletPrefab;
			}

			Vector3 toReceiverVector = (receiverTr.position - attackerTr.position).normalized;
			// Rotating the direction 90 degrees about Y gives a horizontal sideways axis, used to
			// spread shells into lanes.
			Vector3 toReceiverVectorRight = Quaternion.Euler(0.0F, 90.0F, 0.0F) * toReceiverVector;

			//発射エフェクトを遅らせて生成する
			var sequence = DOTween.Sequence();
			sequence.AppendInterval(this.attackEffectParameter.DurationBeforeShootParticle);
			sequence.AppendCallback(() =>
			{
				Vector3 forwardVector = toReceiverVector * 0.9f;

				//発射エフェクトを生成
				var shootParticle = UnityEngine.Object.Instantiate(this.effectPrefabs.MainCannonLowParticlePrefab);
				// Parented to the attacker so the flash follows the ship while it plays.
				shootParticle.SetParent(attackerTr);
				shootParticle.position = attackerTr.position + attackerTr.forward * 0.5f + Vector3.up * 0.6f + forwardVector;

				//砲撃SEを再生
				if (shipData.Category == 1 || shipData.Category == 3) BattleSoundEffectManager.Instance.PlayBigCannonSound();
				else BattleSoundEffectManager.Instance.PlaySmallCannonSound();
			});

			//弾を遅らせて生成する
			sequence.AppendInterval(this.attackEffectParameter.DurationBeforeShoot);
			sequence.AppendCallback(() =>
			{
				for (int i = 0; i < bulletCount; i++)
				{
					// Worked offsets: i=0 gives one unit left and no forward shift, i=1 gives 3
					// units forward, and i=2 gives one unit right and 6 forward. The same offset
					// is added to launch and landing points, so each shell keeps its own lane.
					Vector3 localPos = toReceiverVectorRight * (i - 1) + toReceiverVector * i * 3;

					//まっすぐあるいは放物線を描くように打つ
					Transform bullet = UnityEngine.Object.Instantiate(bulletPrefab);
					bullet.SetParent(this.transform);
					bullet.position = attackerTr.position + attackerTr.forward * 2.0F + Vector3.up * 1.0F + localPos;

					// Shells leave 0.01, 0.11, 0.21 s apart, land just below the receiver's
					// position and are destroyed 1 s after landing.
					bullet.DOJump(receiverTr.position + Vector3.down * 0.05F + localPos, this.attackEffectParameter.BulletJumpHeight, 1, this.attackEffectParameter.DurationOfBulletMove, false)
						.SetDelay(0.01f + 0.1f * i)
						.OnComplete(() => UnityEngine.Object.Destroy(bullet.gameObject, 1));
				}
			});

			return sequence;
		}

		/// <summary>
		/// 航空機による爆撃演出
		/// </summary>
		public Sequence GetAirplaneBombAttackSequence(Transform attackerTr, Transform receiverTr, int airplaneModelIndex, int crashAirplaneCount = 0)
		{
			Vector3 toReceiverVector = (receiverTr.position - attackerTr.position).normalized;
			// The plane starts AirplaneAttackStartPos behind the attacker and ends
			// AirplaneAttackEndPos past the receiver, both at AirplaneAttackHeight, so it
			// overflies both ships.
			Vector3 airplaneFromPos = attackerTr.position - toReceiverVector * this.attackEffectParameter.AirplaneAttackStartPos + Vector3.up * this.attackEffectParameter.AirplaneAttackHeight;
			Vector3 airplaneToPos = receiverTr.position + toReceiverVector * this.attackEffectParameter.AirplaneAttackEndPos + Vector3.up * this.attackEffectParameter.AirplaneAttackHeight;

			var sequence = DOTween.Sequence();
			sequence.AppendInterval(this.attackEffectParameter.DurationBeforeAirplaneAttack);
			sequence.AppendCallback(() =>
			{
				//航空機を移動させる
				var airplaneControllerTr = UnityEngine.Object.Instantiate(this.effectPrefabs.AirplaneControllerPrefab, this.transform);
				airplaneControllerTr.position = airplaneFromPos;
				airplaneControllerTr.LookAt(airplaneToPos);

				var controller = airplaneControllerTr.GetComponent<BattleAirplaneController>();
				controller.CreateModels(airplaneModelIndex, 3, 4f);

				BattleSoundEffectManager.Instance.PlayPropellerFormSound();

				//撃墜される航空機がある場合、対空砲火の煙を上げる
				if (crashAirplaneCount > 0)
				{
					// The int overload excludes the upper bound, so this yields 3 or 4 smoke
					// puffs: the first after 0.4 s, then one every 0.3 s, on their own sequence
					// apart from the returned one.
					int smoke = UnityEngine.Random.Range(3, 5);
					var smokeSequence = DOTween.Sequence();
					smokeSequence.AppendInterval(0.4f);
					for (int i = 0; i < smoke; i++)
					{
						smokeSequence.AppendCallback(() =>
						{
							var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.AntiairGunSmokeParticlePrefab, receiverTr, false);
							// Int Random.Range gives whole-number offsets from -3 to 2 on x and -4
							// to 3 on z around the receiver.
							obj.localPosition = new Vector3(UnityEngine.Random.Range(-3, 3), this.attackEffectParameter.AirplaneAttackHeight, UnityEngine.Random.Range(-4, 4));
						});
						smokeSequence.AppendInterval(0.3f);
					}

					smokeSequence.Play();
				}


				// AirplaneMoveSpeed is passed as DOMove's duration in seconds, not a speed; Linear
				// keeps the pass even.
				airplaneControllerTr.DOMove(airplaneToPos, this.attackEffectParameter.AirplaneMoveSpeed, false)
					.SetEase(Ease.Linear)
					.OnComplete(() =>
					{

						//航空機を撃墜させる
						if (crashAirplaneCount > 0)
						{
							controller.Crash(crashAirplaneCount);
						}

						// After arriving, the formation flies 30 more units in 1.2 s while turning
						// upward; the controller object is destroyed in TurnUpward's callback.
						airplaneControllerTr.DOMove(airplaneToPos + toReceiverVector * 30F, 1.2F, false).SetEase(Ease.Linear);
						controller.TurnUpward(() => UnityEngine.Object.Destroy(airplaneControllerTr.gameObject));
					});
			});
			// The returned sequence ends this long after the plane spawns, not when its flight
			// ends; the flight tweens keep running on their own.
			sequence.AppendInterval(this.attackEffectParameter.DelayAfterAirplaneStartToMove);

			return sequence;
		}

		#endregion 砲撃関係

		#region 雷撃関係
		public Sequence GetTorpedoAttackSequence(BattleLogicShipData shipData, Transform attackerTr, Transform receiverTr)
		{
			Vector3 toReceiverVector = (receiverTr.position - attackerTr.position).normalized;

			// Launched from just above the attacker's position, so the torpedo skims the water.
			Vector3 torpedoFromPos = attackerTr.position + Vector3.up * 0.05F;

			var sequence = DOTween.Sequence();
			sequence.AppendInterval(this.attackEffectParameter.DurationBeforeTorpedoAttack);
			sequence.AppendCallback(() =>
			{
				var torpedoAttackTr = UnityEngine.Object.Instantiate(this.effectPrefabs.TorpedoMovingParticlePrefab);
				torpedoAttackTr.SetParent(this.transform);
				torpedoAttackTr.position = torpedoFromPos;
				torpedoAttackTr.LookAt(receiverTr);

				//雷撃を移動させる
				torpedoAttackTr.DOMove(receiverTr.position, this.attackEffectParameter.TorpedoMoveSpeed, false)
					.SetEase(Ease.OutQuart)
					.OnComplete(() => UnityEngine.Object.Destroy(torpedoAttackTr.gameObject, 1));
				
				BattleSoundEffectManager.Instance.PlayTorpedoProm1Sound();
			});
			sequence.AppendInterval(this.attackEffectParameter.DelayAfterTorpedoStartToMove);

			return sequence;
		}
		#endregion 雷撃関係

		#region 爆雷攻撃
		public Sequence GetDepthChargeAttackSequence(Transform attackerTr, Transform receiverTr)
		{
			float scaleSize = 10F;

			Vector3 toVector = (receiverTr.position - attackerTr.position).normalized;

			var sequence = DOTween.Sequence();
			// Reuses the torpedo start delay for depth charges.
			sequence.AppendInterval(this.attackEffectParameter.DurationBeforeTorpedoAttack);

			// Three charges drop 0.2 s apart, with no gap after the last. Each one hops 5 units
			// toward the receiver, 1 unit high, over 0.5 s.
			int maxI = 3;
			for (int i = 0; i < maxI; i++)
			{
				sequence.AppendCallback(() => {
					var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.DepthChargeBulletPrefab);
					obj.SetParent(this.transform);

					obj.position = attackerTr.position;
					obj.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
					obj.DOJump(attackerTr.position + toVector * 5F, 1, 1, 0.5F, false)
						.SetEase(Ease.Linear)
						.OnComplete(() => UnityEngine.Object.Destroy(obj.gameObject));
					BattleSoundEffectManager.Instance.PlayTorpedoFire1Sound();
				});

				// Skipping the last gap means DelayAfterDepthChargeDropped starts right after the
				// third drop.
				if (i < (maxI - 1)) sequence.AppendInterval(0.2F);
			}

			sequence.AppendInterval(this.attackEffectParameter.DelayAfterDepthChargeDropped);

			sequence.Play();
			return sequence;
		}

		#endregion 爆雷攻撃

		#region 着弾
		public Sequence GetCannonHitSequence(Transform receiverTr, bool isMiss, bool isCritical)
		{
			var sequence = DOTween.Sequence();
			// Waits the shells' flight time; when this is started relative to the shot is up to
			// the caller.
			sequence.AppendInterval(this.attackEffectParameter.DurationOfBulletMove);
			sequence.AppendCallback(() => {

				if (!isMiss)
				{
					// 移動パーツを探す
					var bdeObj = receiverTr.gameObject.Descendants()
									  	.Where(x => x.name.StartsWith("BDE01"))
										.OfComponent<Transform>().FirstOrDefault();

					// 爆炎エフェクトを移動パーツに割り当てる
					if (bdeObj != null)
					{
						var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.BombLowParticlePrefab, bdeObj, false);
						obj.localPosition = Vector3.zero;
					}
					else
					{
						// Without such a part the explosion is placed 0.7 units above the receiver
						// and does not follow it.
						var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.BombLowParticlePrefab);
						obj.SetParent(this.transform);
						obj.position = receiverTr.position + Vector3.up * 0.7f;
					}

					if (isCritical) BattleSoundEffectManager.Instance.PlayCriticalHitSound();

					BattleSoundEffectManager.Instance.PlayBigHitSound();
				}
				else
				{
					this.CreateMissWaterPillar(receiverTr);
				}

				// One or two extra pillars appear on hits and misses alike; a miss gets the one
				// above too, so two or three.
				var pillarCount = UnityEngine.Random.Range(1, 3);
				this.CreateMissWaterPillar(receiverTr, pillarCount, 0.1F);

				BattleSoundEffectManager.Instance.PlayWaterColumnSound();
			});

			return sequence;
		}


		public Sequence GetTorpedoHitSequence(Transform receiverTr, bool isMiss, bool isCritical)
		{
			var sequence = DOTween.Sequence();
			sequence.AppendInterval(this.attackEffectParameter.DurationOfBulletMove);
			sequence.AppendCallback(() => {

				// A torpedo miss shows nothing.
				if (!isMiss)
				{
					var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.WaterColumnParticlePrefab);
					obj.SetParent(this.transform);
					obj.position = receiverTr.position;
					
					if (isCritical) BattleSoundEffectManager.Instance.PlayCriticalHitSound();

					BattleSoundEffectManager.Instance.PlayWaterColumnSound();
				}

			});

			return sequence;
		}

		public Sequence GetDepthChargeHitSequence(Transform receiverTr, bool isMiss, bool isCritical)
		{
			var sequence = DOTween.Sequence();
			sequence.AppendInterval(this.attackEffectParameter.DurationOfBulletMove);
			sequence.AppendCallback(() => {

				if (!isMiss)
				{
					var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.DepthChargeExplosionParticlePrefab);
					obj.SetParent(this.transform);
					obj.position = receiverTr.position;
										
					if (isCritical) BattleSoundEffectManager.Instance.PlayCriticalHitSound();

					BattleSoundEffectManager.Instance.PlayWaterColumnSound();
				}

			});

			return sequence;
		}
		#endregion 着弾

		#region 煙攻撃、撃沈アニメーション
		/// <summary>
		/// 艦の状態を更新し、撃沈モーションを行う
		/// </summary>
		public Sequence GetSmokeAndSinkAnimation(BattleLogicShipData shipData, Transform receiverTr, int maxHp, int currentHp, int damage, BattleUIEffectType effectType, bool isSurvived = false)
		{
			var sequence = DOTween.Sequence();
			sequence.AppendCallback(() =>
			{
				// Clamped so the damage state and the sinking check never see negative HP.
				int resultHp = currentHp - damage;
				if (resultHp < 0) resultHp = 0;

				//潜水艦以外の場合、ダメージに応じて煙を上げる
				if (shipData.IsSubmarine() == false)
				{
					// Existing smoke is stopped before new smoke is added, so the states don't
					// stack on the ship.
					foreach (var particle in receiverTr.gameObject.Descendants().Where(x => x.name.Contains("Smoke")).OfComponent<ParticleSystem>())
					{
						particle.Stop();
					}

					// Any state other than the three cases below adds no smoke.
					var damageState = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(maxHp, resultHp);

					Transform smokePrefab = null;
					switch (damageState)
					{
						case BattleDamageState.LowDamaged:
							smokePrefab = UnityEngine.Object.Instantiate(this.effectPrefabs.SmallDamageSmokeParticlePrefab, receiverTr, false);
							smokePrefab.localPosition = new Vector3(0F, 0.25F, 0.2F);
							break;
						case BattleDamageState.MediumDamaged:
							smokePrefab = UnityEngine.Object.Instantiate(this.effectPrefabs.MiddleDamageSmokeParticlePrefab, receiverTr, false);
							smokePrefab.localPosition = new Vector3(0F, 0.25F, 0.2F);
							break;
						case BattleDamageState.HighDamaged:
							smokePrefab = UnityEngine.Object.Instantiate(this.effectPrefabs.LargeDamageSmokeParticlePrefab, receiverTr, false);
							smokePrefab.localPosition = new Vector3(0F, 0.25F, 0.2F);
							break;
					}

					// 艦船が沈むかどうか
					if (resultHp > 0)
					{
						// 艦船の「BDE01」に対象のエフェクトを置く場合がある

						// 「BDE01」を持つ艦船の移動パーツを埋め込まれているか検査
						if (effectType != BattleUIEffectType.None)
						{
							// Here the name must equal BDE01 exactly, unlike the StartsWith search
							// for hits, and every match gets the effect.
							var bdeObjs = receiverTr.gameObject.Descendants().Select(x => x.transform)
												.Where(x => x.name.Equals("BDE01"));

							foreach (var bdeObj in bdeObjs)
							{
								// 故障
								if (effectType == BattleUIEffectType.Broken)
								{
									var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.CorruptionDamageParticlePrefab, bdeObj, false);
									obj.localPosition = Vector3.up * 0.4F;
								}

								// 炎上
								if (effectType == BattleUIEffectType.FireSpread)
								{
									var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.SpreadOfFireParticlePrefab, bdeObj, false);
									obj.localPosition = Vector3.up * 0.4F;
								}
							}
						}
					}
				}

				//HPが０になった際、撃沈演出を行う
				if (resultHp == 0 && isSurvived == false)
				{
					//艦に紐づいているエフェクトを全て消す
					foreach (var ps in receiverTr.gameObject.GetComponentsInChildren<ParticleSystem>())
					{
						if (ps != null) UnityEngine.Object.Destroy(ps.gameObject);
					}

					//潜水艦のマークを消す
					receiverTr.gameObject.Children().Where(x => x.name.StartsWith("SubmarineMark")).Destroy();

					//さらに爆発、水柱を起こす
					var sinkParticle = UnityEngine.Object.Instantiate(this.effectPrefabs.SinkExplosionParticlePrefab);
					// Not parented to the ship, so the explosion stays visible after the ship is
					// hidden.
					sinkParticle.position = receiverTr.position + new Vector3(0F, 1.56F, 0F);

					var reverberationTr = UnityEngine.Object.Instantiate(this.effectPrefabs.SinkingReverberationParticlePrefab);
					reverberationTr.position = receiverTr.position + receiverTr.forward * 1F;

					//沈む、やがて見えなくなる
					receiverTr.DOLocalRotate(new Vector3(-30.0F, 0F, 0F), 5.5f).SetDelay(0.1F);
					receiverTr.DOMoveY(-3.0F, 5.5f).SetDelay(attackEffectParameter.DelayBeforeSinking).OnComplete(() => {
						receiverTr.gameObject.SetActive(false);
					});

					//波しぶき、波紋などのエフェクトを一定時間後に消す
					this.DelayTime(3.0F).Subscribe(_ => {
						if (reverberationTr != null)
						{
							var reverberationPsList = reverberationTr.gameObject.DescendantsAndSelf().Select(x => x.GetComponent<ParticleSystem>());
							foreach (var srps in reverberationPsList)
							{
								if (srps != null)
								{
									srps.loop = false;
									srps.Stop();
								}
							}
						}
					});

				}
			});

			return sequence;
		}
		#endregion 煙攻撃、撃沈アニメーション

		#region シーケンス関数
		/// <summary>
		/// 目標から少し離れた場所に水柱エフェクトを生成
		/// </summary>
		public void CreateMissWaterPillar(Transform targetTr, int count = 1, float interval = 0.1F)
		{
			// Plays on its own and returns nothing, so callers cannot wait for the pillars.
			var sequence = DOTween.Sequence();

			for (int i = 0; i < count; i++)
			{
				sequence.AppendCallback(() =>
				{
					var obj = UnityEngine.Object.Instantiate(this.effectPrefabs.WaterColumnParticlePrefab);
					obj.SetParent(this.transform);

					// x varies over -3 to 3, while z is 1 to 2 units on a randomly chosen side, so
					// a pillar never lands within 1 unit of the target along z.
					bool isY = UnityEngine.Random.value < 0.5F;
					float randomX = UnityEngine.Random.Range(-3F, 3F);
					float randomY = UnityEngine.Random.Range(1F, 2F) * (isY ? -1 : 1);
					obj.transform.position = targetTr.position + new Vector3(randomX, 0.1F, randomY);
				});
				sequence.AppendInterval(interval);
			}

			sequence.Play();
		}
		#endregion シーケンス関数

		public BattleShipModel GetBattleShipModelFromTr(Transform shipTr)
		{
			// Also checks the ship transform itself and returns null when no model is found.
			var data = shipTr.GetComponentInChildren<BattleShipModel>();
			return data;
		}
	}
}
