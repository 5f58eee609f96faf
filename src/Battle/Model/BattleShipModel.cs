/*
 * Animates the battle 3D model of a non-admiral ship and spawns its weapon effects. Parts are
 * found by name prefix in the model hierarchy (TURRET, BARREL, SUM, CANF, AAGF, RADAR, SCREW,
 * LNC0) and moved with DOTween sequences, Animator triggers or per-frame UniRx subscriptions.
 * Firing spawns prefabs and plays sounds through the AttackEffect and BattleSoundEffectManager
 * singletons, and shakes the camera given to SetMainCamera if one was set. Aiming and firing are
 * separate calls: the caller first turns mounts or opens lids, then calls a Shoot method, and
 * ResetTurretAndSumRotation snaps mounts back. Category comes from the concrete subclass and picks
 * the cannon prefab, the cannon sound and whether barrels are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using DG.Tweening;
using UniRx.Triggers;
using Unity.Linq;

// ReSharper disable CheckNamespace
namespace Marine.Battle.Model
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// 非提督は必ず継承する
    /// </summary>
    public abstract class BattleShipModel : MonoBehaviour
    {
        /// <summary>
        /// Used as the tween duration in seconds in RotateSumLeft, not as a scale.
        /// </summary>
        const float DefaultScale = 2.5f;
        const float DefaultHeight = 0.5f;

        [Header("主砲台座（砲撃するときに敵方向に向ける）")]
        [SerializeField]
        Transform[] mainCannonBaseTrArray;
        /// <summary>
        /// Supplies camera-position data for Scale and Height, and the apron slot data used to
        /// place aircraft on carriers.
        /// </summary>
        [SerializeField]
        NullObjectAssetInfo nullObjectInfo;
        /// <summary>
        /// Optional per-model overrides; when null, every shootable check falls through to the
        /// name-based test, and OpenTorpedoLidSS does nothing.
        /// </summary>
        [SerializeField]
        BattleShip3DModelFudgeInfo modelFudgeInfo;

        public NullObjectAssetInfo NullObjectInfo
        {
            get { return nullObjectInfo; }
        }

        /// <summary>
        /// Stays null until SetMainCamera is called; every camera shake checks for null and is
        /// skipped in that case.
        /// </summary>
        Camera mainCamera = null;
        Animator animator;

        /// <summary>
        /// Takes the z of the position returned for entry 8, while Height takes the y of that same
        /// entry.
        /// </summary>
        public float Scale
        {
            get { return nullObjectInfo.GetCameraPosByNum(8).z; }
        }

        /// <summary>
        /// Scaled from Scale, so a Scale of 10 gives an effect scale of 3.
        /// </summary>
        public float EffectScale
        {
            get { return Scale * 0.3F; }
        }

        /// <summary>
        /// Zero means not yet computed; the getter fills it on first read and returns the cached
        /// value afterwards.
        /// </summary>
        int category;
        public int Category
        {
            get
            {
                // Checks the concrete subclass in order BB, CV, CA, CL, DD, and any other subclass
                // is treated as SS.
                if (category == 0)
                {
                    if (this is BattleShipModelBB)
                    {
                        category = (int)ShipCategoryNames.BB;
                    }
                    else if (this is BattleShipModelCV)
                    {
                        category = (int)ShipCategoryNames.CV;
                    }
                    else if (this is BattleShipModelCA)
                    {
                        category = (int)ShipCategoryNames.CA;
                    }
                    else if (this is BattleShipModelCL)
                    {
                        category = (int)ShipCategoryNames.CL;
                    }
                    else if (this is BattleShipModelDD)
                    {
                        category = (int)ShipCategoryNames.DD;
                    }
                    else
                    {
                        category = (int)ShipCategoryNames.SS;
                    }
                }

                return category;
            }
        }

        /// <summary>
        /// Same entry 8 as Scale, using the y component instead.
        /// </summary>
        public float Height
        {
            get { return nullObjectInfo.GetCameraPosByNum(8).y; }
        }

        /// <summary>
        /// Filled in Start; it stays 0 for CV and SS, and for any ship with no direct child whose
        /// name starts with TURRET.
        /// </summary>
        private int cannonBarrelCount = 0;
        public int CannonBarrelCount
        {
            get { return cannonBarrelCount; }
        }

        /// <summary>
        /// Read by SinkByTorpedo when it is called; the sequence's callbacks set and clear it while
        /// that sequence runs.
        /// </summary>
        protected bool isSinkingPlaying = false;

        void Awake()
        {
            // Cached here for RotateGunMount and RotateAntiAirGun; RotateTorpedoMount and DoIdle
            // fetch it again themselves.
            animator = GetComponent<Animator>();
        }

        /// <summary>
        /// 非提督用の Start メソッド
        /// </summary>
        protected virtual void Start()
        {
            // Carriers and submarines are excluded, so their CannonBarrelCount stays 0.
            if (Category != (int)ShipCategoryNames.CV && Category != (int)ShipCategoryNames.SS)
            {
                cannonBarrelCount = 0;

                // Only direct children are searched, and only the first TURRET child in hierarchy
                // order is counted; other turrets are assumed to match it.
                var firstTurret = this.gameObject.Children()
                    .Where(x => x.name.StartsWith("TURRET"))
                    .FirstOrDefault();

                if (firstTurret != null)
                {
                    // Counts direct children of that turret whose names start with BARREL, so a
                    // turret with BARREL01 to BARREL03 gives 3.
                    cannonBarrelCount = firstTurret.Children()
                        .Count(x => x.name.StartsWith("BARREL"));
                }
            }
        }

        public void SetMainCamera(Camera mainCamera)
        {
            this.mainCamera = mainCamera;
        }

        public void StartRotateRadar()
        {
            // Searches all descendants, not only direct children, so radars nested under other
            // parts are found too.
            foreach (var radarTr in this.gameObject.Descendants()
                .Where(x => x.name.StartsWith("RADAR"))
                .OfComponent<Transform>())
            {
                // Each call adds another per-frame subscription to every radar, so calling this
                // twice makes the radars turn twice as fast.
                radarTr.UpdateAsObservable()
                    .Subscribe(x =>
                    {
                        // Turns 5 degrees per second about the radar's local Y axis, independent
                        // of frame rate.
                        radarTr.Rotate(new Vector3(0, 5 * Time.deltaTime, 0));
                    });
            }
        }

        public void StartRotateScrew()
        {
            foreach (var radarTr in this.gameObject.Descendants()
                .Where(x => x.name.StartsWith("SCREW"))
                .OfComponent<Transform>())
            {
                radarTr.UpdateAsObservable()
                    .Subscribe(x =>
                    {
                        // Turns 60 × 20 = 1200 degrees per second about the screw's local Z axis.
                        radarTr.Rotate(new Vector3(0f, 0, 60 * Time.deltaTime * 20));
                    });
            }
        }

        public bool IsCannonShootable()
        {
            // A fudge flag overrides the model: the cannon is reported as not shootable even when
            // turrets exist.
            if (modelFudgeInfo != null && modelFudgeInfo.IgnoreCannonCutscene)
            {
                return false;
            }

            // A ship counts as able to fire its cannon if any direct child has a TURRET-prefixed
            // name.
            return this.gameObject.Children().Any(x => x.name.StartsWith("TURRET"));
        }

        public bool IsTorpedoShootableNotSubmarine()
        {
            if (modelFudgeInfo != null && modelFudgeInfo.IgnoreTorpedoCutscene)
            {
                return false;
            }

            // Torpedo mounts are recognised by the SUM prefix on direct children; SSUM and SSSUM
            // do not match here because they start with S.
            return this.gameObject.Children().Any(x => x.name.StartsWith("SUM"));
        }

		public bool IsTorpedShootableSubmarine()
		{
			if (modelFudgeInfo != null && modelFudgeInfo.IgnoreSubmarineCutscene)
			{
				return false;
			}

			// Submarine launchers are direct children named with the SSUM or SSSUM prefix.
			return this.gameObject.Children().Any(x => x.name.StartsWith("SSUM") || x.name.StartsWith("SSSUM"));
		}

        public void DamagedByBomb()
        {
            // Two hits, each followed by a 0.5 second gap, so the second hit lands 0.5 seconds
            // after the first.
            Sequence damageSeq = DOTween.Sequence();
            for (int i = 0; i < 2; i++)
            {
                // Copies the loop counter so each callback keeps its own value (0, then 1) instead
                // of the final value of i.
                int bombIndex = i;
                damageSeq.AppendCallback(() =>
                {
                    var parInstance = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.BombParticlePrefab);

                    // Second explosion sits 0.4 units further along world forward than the first,
                    // both one unit above the ship's position.
                    parInstance.position = transform.position + Vector3.up + (Vector3.forward * 0.4f * bombIndex);

                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayBigHitSound();

                    // Integer Random.Range excludes the upper bound, so each hit makes 1 or 2
                    // water columns.
                    int missWaterPillarCreateCount = UnityEngine.Random.Range(1, 3);

                    CreateMissWaterPillar(transform, missWaterPillarCreateCount);

                    if (mainCamera != null)
                    {
                        // Stops any tween still running on the camera so the shakes don't stack;
                        // the OnComplete then clears the local position and eases rotation back to
                        // zero over one second.
                        mainCamera.DOKill(false);
                        mainCamera.DOShakeRotation(SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationOfCameraShakeHit, SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.IntensityOfCameraShakeHit, 10, 90, true)
                            .OnComplete(() =>
                            {
                                mainCamera.transform.localPosition = Vector3.zero;
                                mainCamera.transform.DOLocalRotate(Vector3.zero, 1f);
                            });
                    }
                });

                // Appended after every callback, including the last, so the sequence lasts one
                // second in total.
                damageSeq.AppendInterval(0.5f);
            }

            damageSeq.Play();
        }

        public void SinkByTorpedo()
        {
            Sequence sinkSeq = DOTween.Sequence();
            // Runs on every call: water sound, removal of later sibling objects whose names start
            // with Eff_Water, and a four-second camera shake.
            sinkSeq.AppendCallback(() =>
            {
                SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayWaterColumnSound();

                // AfterSelf returns only the siblings that follow this object under the same
                // parent, not its children.
                gameObject.AfterSelf().Where(x => x.name.StartsWith("Eff_Water")).Destroy();

                if (mainCamera != null)
                {
                    mainCamera.DOKill(false);
                    // Unlike the bomb shake, this one snaps the camera's rotation back to identity
                    // instead of easing it.
                    mainCamera.DOShakeRotation(4, 15, 10, 90, true).OnComplete(() =>
                    {
                        mainCamera.transform.localPosition = Vector3.zero;
                        mainCamera.transform.localRotation = Quaternion.identity;
                    });
                }
            });

            // The flag is tested when the method is called, before the sequence plays, so the
            // explosion part is added only if the flag was false at that moment.
            if (!isSinkingPlaying)
            {
                sinkSeq.AppendCallback(() =>
                {
                    isSinkingPlaying = true;
                });

                sinkSeq.AppendCallback(() =>
                {
                    // Parented to the ship with world position kept, then moved to a fixed local
                    // height so it follows the ship as it sinks.
                    var sinkExplosionParticle = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.SinkExplosionParticlePrefab, transform, true);
                    sinkExplosionParticle.localPosition = new Vector3(0, 1.56f, 0);
                    SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayBigHitSound();

                    // Removed five seconds after it is spawned, regardless of how long its
                    // particles run.
                    Destroy(sinkExplosionParticle.gameObject, 5);
                });

                sinkSeq.AppendCallback(() =>
                {
                    isSinkingPlaying = false;
                });
            }

            sinkSeq.Play();
        }

        public void RotateGunMountInSD(Transform targetTr)
        {
            // Works in world space with the ship's own axes; only the direction to the target
            // matters, not its distance.
            Vector3 toTargetNormal = (targetTr.position - transform.position).normalized;

            // Dot with forward is positive when the target is ahead and picks the front or back
            // turret set; dot with right picks the right or left set and sets the sign of the
            // angle.
            float dotVec = Vector3.Dot(transform.forward, toTargetNormal);
            float crossVec = Vector3.Dot(transform.right, toTargetNormal);

            // A target exactly abeam (dot 0) counts as forward, and one dead ahead counts as
            // right.
            bool isRotateDirForward = dotVec >= 0;
            bool isRotateDirRight = crossVec >= 0;

            // Vector3.Angle is unsigned (0 to 180), so the branch below adds the sign: a target
            // straight to the right gives 90, one straight to the left gives −90.
            float rotateAngle = Vector3.Angle(transform.forward, toTargetNormal);

            if (isRotateDirForward)
            {
                if (isRotateDirRight)
                {
                    foreach (var turretTr in this.gameObject.Children()
                        .Where(x => x.name.StartsWith("TURRETF0") || x.name.StartsWith("TURRETFR0"))
                        .OfComponent<Transform>())
                    {
                        RotateCannonBarrel(turretTr);
                        // Turns front and front-right turrets to the positive angle; barrels are
                        // raised first by RotateCannonBarrel and run alongside the turret turn.
                        turretTr.DOLocalRotate(new Vector3(0, rotateAngle, 0), SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBaseRotationShot);
                    }
                }
                else
                {
                    foreach (var turretTr in this.gameObject.Children()
                        .Where(x => x.name.StartsWith("TURRETF0") || x.name.StartsWith("TURRETFL0"))
                        .OfComponent<Transform>())
                    {
                        RotateCannonBarrel(turretTr);
                        // Left side uses the negated angle, e.g. a target at 30 degrees off the
                        // bow to port turns TURRETF0 and TURRETFL0 to −30.
                        turretTr.DOLocalRotate(new Vector3(0, -rotateAngle, 0), SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBaseRotationShot);
                    }
                }
            }
            else
            {
                if (isRotateDirRight)
                {
                    foreach (var turretTr in this.gameObject.Children()
                        .Where(x => x.name.StartsWith("TURRETB0") || x.name.StartsWith("TURRETBR0"))
                        .OfComponent<Transform>())
                    {
                        RotateCannonBarrel(turretTr);
                        // Back turrets use the same full angle from the bow, e.g. a target 135
                        // degrees off to starboard turns TURRETB0 and TURRETBR0 to 135.
                        turretTr.DOLocalRotate(new Vector3(0, rotateAngle, 0), SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBaseRotationShot);
                    }
                }
                else
                {
                    foreach (var turretTr in this.gameObject.Children()
                        .Where(x => x.name.StartsWith("TURRETB0") || x.name.StartsWith("TURRETBL0"))
                        .OfComponent<Transform>())
                    {
                        RotateCannonBarrel(turretTr);
                        turretTr.DOLocalRotate(new Vector3(0, -rotateAngle, 0), SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBaseRotationShot);
                    }
                }
            }
        }

        private void RotateCannonBarrel(Transform TurretTr)
        {
            int barrelIndex = 0;

            foreach (var barrelGo in TurretTr.gameObject.Children()
                .Where(x => x.name.StartsWith("BARREL")))
            {
                // Each later barrel gets one second less, so with a base of 3 seconds the barrels
                // take 3, 2 and 1 seconds and finish out of step.
                barrelGo.transform.DOLocalRotate(
                    new Vector3(-40, 0, 0), SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationBaseRotationShot - barrelIndex * 1f)
                    .SetEase(Ease.InOutBack);
                barrelIndex++;
            }
        }

        public void RotateGunMount(bool isRight = true)
        {
            // Nothing happens at all, including the sound, when the model has no Animator.
            if (animator != null)
            {
                // Models with direct children named TURRETF or TURRETB are turned by code; others
                // rely on the Animator's RotateTurretLeft state.
                var isShipShouldRotateManually = this.gameObject.Children().Any(x => x.name.StartsWith("TURRETF") || x.name.StartsWith("TURRETB"));

                if (isShipShouldRotateManually)
                {
                    RotateTurretLeft();
                }
                else
                {
                    // The trigger only works if the Animator controller defines a RotateTurretLeft
                    // parameter.
                    animator.SetTrigger("RotateTurretLeft");
                }

                // Played in both branches, so the gear sound does not depend on how the turrets
                // are turned.
                SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayGearRotationSound();
            }
        }

        public void RotateTurretLeft()
        {
            foreach (var turretGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("TURRETF0") || x.name.StartsWith("TURRETFL0")))
            {
                // Front
                turretGo.transform.DOLocalRotate(new Vector3(0, -90, 0), 3f);

                foreach (var barrelGo in turretGo.Children()
                    .Where(x => x.name.StartsWith("BARREL")))
                {
                    var randomSec = UnityEngine.Random.Range(0.2f, 1.2f);
                    barrelGo.transform.DOLocalRotate(new Vector3(-20, 0, 0), 1.5f).SetDelay(randomSec);
                }
            }

            foreach (var turretGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("TURRETB0") || x.name.StartsWith("TURRETBL0")))
            {
                // Back
                turretGo.transform.DOLocalRotate(new Vector3(0, -90, 0), 3f);

                foreach (var barrelGo in turretGo.Children()
                    .Where(x => x.name.StartsWith("BARREL")))
                {
                    var randomSec = UnityEngine.Random.Range(0.2f, 1.2f);
                    barrelGo.transform.DOLocalRotate(new Vector3(-20, 0, 0), 1.5f).SetDelay(randomSec);
                }
            }
        }

        public void RotateAntiAirGun()
        {
            if (animator != null)
            {
                animator.SetTrigger("RotateAntiAirGunUp");
            }
        }

        public void RotateTorpedoMount(bool isRight = true)
        {
            // Fetches the Animator again instead of using the one cached in Awake.
            animator = GetComponent<Animator>();

            if (animator != null)
            {
                // The choice between code and animation uses the turret names here too, not the
                // SUM names that RotateSumLeft moves.
                var isShipShouldRotateManually = this.gameObject.Children().Any(x => x.name.StartsWith("TURRETF") || x.name.StartsWith("TURRETB"));

                if (isShipShouldRotateManually)
                {
                    RotateSumLeft();
                }
                else
                {
                    animator.SetTrigger("RotateTorpedoMountLeft");
                }
            }
        }

        public void RotateSumLeft()
        {
            foreach (var sumGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("SUMF0") || x.name.StartsWith("SUMFL0")))
            {
                // DORotate sets world rotation, so front mounts end facing world −90 on Y whatever
                // the ship's heading, over DefaultScale (2.5) seconds.
                sumGo.transform.DORotate(new Vector3(0, -90, 0), DefaultScale);
            }


            foreach (var sumGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("SUMB0") || x.name.StartsWith("SUMBL0")))
            {
                // Back mounts turn the other way, to world +90 on Y.
                sumGo.transform.DORotate(new Vector3(0, 90, 0), DefaultScale);
            }
        }

        public void ResetTurretAndSumRotation()
        {
            foreach (var turretGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("TURRETF0") || x.name.StartsWith("TURRETFL0")))
            {
                // Sets angles directly with no tween, so the reset is instant.
                turretGo.transform.localEulerAngles = Vector3.zero;

                foreach (var barrelGo in turretGo.Children()
                    .Where(x => x.name.StartsWith("BARREL")))
                {
                    barrelGo.transform.localEulerAngles = Vector3.zero;
                }
            }

            foreach (var turretGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("TURRETB0") || x.name.StartsWith("TURRETBL0")))
            {
                // Back turrets rest at 180 on Y, facing aft, while their barrels return to zero.
                turretGo.transform.localEulerAngles = new Vector3(0, 180, 0);

                foreach (var barrelGo in turretGo.Children()
                    .Where(x => x.name.StartsWith("BARREL")))
                {
                    barrelGo.transform.localEulerAngles = Vector3.zero;
                }
            }

            foreach (var sumGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("SUMF0") || x.name.StartsWith("SUMFL0")))
            {
                sumGo.transform.localEulerAngles = Vector3.zero;
            }

            foreach (var sumGo in this.gameObject.Children()
                .Where(x => x.name.StartsWith("SUMB0") || x.name.StartsWith("SUMBL0")))
            {
                sumGo.transform.localEulerAngles = Vector3.zero;
            }
        }

        public GameObject GetAppropriateObjectPos(string objectPos)
        {
            // Generic names map to the front variants; the first direct child, in hierarchy order,
            // whose name matches any of the three wins.
            if (objectPos.Equals("SUM01"))
            {
                return gameObject.Children()
                    .FirstOrDefault(x => x.name.Equals(objectPos) || x.name.Equals("SUMF01") || x.name.Equals("SUMFL01"));
            }

            if (objectPos.Equals("TURRET1"))
            {
                return gameObject.Children()
                    .FirstOrDefault(x => x.name.Equals(objectPos) || x.name.Equals("TURRETF01") || x.name.Equals("TURRETFL01"));
            }



            // Variant names are only matched exactly; any other input, including prefixes such as
            // SUMB01, returns null.
            if (objectPos.Equals("SUMF01") || objectPos.Equals("SUMFL01")
                                           || objectPos.Equals("TURRETF01") || objectPos.Equals("TURRETFL01"))
            {
                return gameObject.Children()
                    .FirstOrDefault(x => x.name.Equals(objectPos));
            }

            return null;
        }

        public void DoIdle()
        {
            // Re-reads the Animator each time and plays the idle state by name, which the
            // controller must define.
            animator = GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play("BattleShipModelIdle");
            }
        }

        public void ShootCannon()
        {
            var seq = DOTween.Sequence();

            int index = 0;
            // Muzzles are all descendants with the CANF prefix, taken in hierarchy order.
            foreach (var muzzleTr in this.gameObject.Descendants()
                .Where(x => x.name.StartsWith("CANF"))
                .OfComponent<Transform>())
            {
                // Only the first three muzzles get a shot; later ones are skipped with no callback
                // and no interval.
                if (index >= 3)
                {
                    continue;
                }

                // The foreach variable is fresh on each pass, so every callback fires from its own
                // muzzle.
                seq.AppendCallback(() =>
                {
                    var attackPre = SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.GetCannonAttackPrefab(Category);
                    if (attackPre == null)
                    {
                        return;
                    }

                    var ins = Instantiate(attackPre, muzzleTr, false);

                    ins.localPosition = new Vector3(0, 0, 0);

                    // BB and CA get the big cannon sound; every other category gets the small one.
                    if (Category == (int)ShipCategoryNames.BB || Category == (int)ShipCategoryNames.CA)
                    {
                        SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayBigCannonSound();
                    }
                    else
                    {
                        SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlaySmallCannonSound();
                    }

                    var mainCannonSeaShockwave = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.MainCannonSeaShockwaveParticlePrefab);

                    // The shockwave goes at the flash's x and z but just above the water line at y
                    // = 0.01.
                    mainCannonSeaShockwave.position = new Vector3(ins.position.x, 0.01F, ins.position.z);

                    if (muzzleTr != null)
                    {
                        SingletonMonoBehaviour<Marine.Environment.EnvironmentManager>.Instance.AddExplosion(muzzleTr.position, 10);
                    }

                    if (SingletonMonoBehaviour<BattleCutSceneImageEffectManager>.Instance != null)
                    {
                        SingletonMonoBehaviour<BattleCutSceneImageEffectManager>.Instance.DoBloom(2.0f, 0.3f);
                    }

                    if (mainCamera != null)
                    {
                        // Clears earlier camera tweens before each shot's shake, so only the
                        // latest shake runs.
                        mainCamera.DOKill(false);
                        mainCamera.DOShakeRotation(SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DurationOfCameraShakeShot, SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.IntensityOfCameraShakeShot, 10, 90, true)
                            .OnComplete(() =>
                            {
                                mainCamera.transform.localPosition = Vector3.zero;
                                mainCamera.transform.DOLocalRotate(Vector3.zero, 1f);
                            });
                    }
                });

                // With three muzzles the shots come at 0, 1 and 2 times DelayBetweenShot.
                seq.AppendInterval(SingletonMonoBehaviour<AttackEffect>.Instance.AttackEffectParameter.DelayBetweenShot);

                index++;
            }

            seq.Play();
        }

        public void ShootTorpedoDD()
        {
            // Uses only the first direct child starting with SUMF01 or SUMFL01; with none, nothing
            // is fired.
            var sumGo = gameObject.Children()
                .FirstOrDefault(x => x.name.StartsWith("SUMF01") || x.name.StartsWith("SUMFL01"));

            if (sumGo == null)
            {
                return;
            }

            var seq = DOTween.Sequence();
            {
                // Up to three SUMF-prefixed children of that mount, each launch two seconds after
                // the one before.
                foreach (var muzzleTr in sumGo.Children()
                    .Where(x => x.name.StartsWith("SUMF"))
                    .OfComponent<Transform>().Take(3))
                {
                    seq.AppendCallback(() =>
                    {
                        var torpedoTr = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoControllerPrefab, muzzleTr, false);
                        torpedoTr.localPosition = new Vector3(0, 0, 0);
                        torpedoTr.localRotation = Quaternion.identity;

                        // The torpedo prefab must carry a BattleTorpedoController, which drives
                        // the drop and the travel.
                        var torpedoController = torpedoTr.GetComponent<BattleTorpedoController>();

                        var innerSeq = DOTween.Sequence();

                        seq.AppendInterval(0.5f);

                        innerSeq.AppendCallback(() =>
                        {
                            var smoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoShootSmokePrefab, muzzleTr, false);
                            smoke.localPosition = Vector3.zero;

                            SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayTorpedoFire1Sound();
                        });

                        // Smoke and sound come first, then the controller's drop sequence, and
                        // only after it ends does the torpedo switch to world-space travel.
                        innerSeq.Append(torpedoController.GetDroppedBySUMSequence());

                        innerSeq.AppendCallback(() =>
                        {
                            torpedoController.MoveAsWorldSpace();
                        });

                        innerSeq.Play();
                        innerSeq.Play();
                    });

                    seq.AppendInterval(2);
                }
            }
            seq.Play();
        }

        public void ShootTorpedoSUM01DD(int index)
        {
            var sumGo = gameObject.Descendants()
                .FirstOrDefault(x => x.name.StartsWith("SUM01"));

            if (sumGo == null)
            {
                return;
            }

            // Only direct SUMF children of the first SUM01-named descendant are listed, in
            // hierarchy order.
            var sumfList = sumGo.Children().Where(x => x.name.StartsWith("SUMF")).ToList();
            if (sumfList.Count < index)
            {
                return;
            }

            // Index counts from 1: with four launch tubes, index 2 picks the second one; an index
            // above the count returns without firing.
            Transform muzzleTr = sumfList[index - 1].transform;

            var torpedoTr = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoControllerPrefab, muzzleTr, false);
            torpedoTr.localPosition = new Vector3(0, 0, 0);
            torpedoTr.localRotation = Quaternion.identity;

            var torpedoController = torpedoTr.GetComponent<BattleTorpedoController>();

            var seq = DOTween.Sequence();

            // Eases the torpedo forward 0.05 along its local Z over 0.4 seconds before the smoke
            // and drop.
            seq.Append(torpedoTr.DOLocalMoveZ(0.05f, 0.4f));

            seq.AppendCallback(() =>
            {
                var smoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoShootSmokePrefab, muzzleTr, false);
                smoke.localPosition = Vector3.zero;

                SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayTorpedoFire1Sound();
            });

            seq.Append(torpedoController.GetDroppedBySUMSequence());

            seq.AppendCallback(() =>
            {
                torpedoController.MoveAsWorldSpace();
            });

            seq.Play();
        }

        public void OpenTorpedoLidSS()
        {
            // Requires an exact SSUM or SSSUM name, while IsTorpedShootableSubmarine accepts those
            // as prefixes.
            var ssGo = gameObject.Children()
                .FirstOrDefault(x => x.name.Equals("SSUM") || x.name.Equals("SSSUM"));
            if (modelFudgeInfo != null && ssGo != null)
            {
                // Lid names come from the fudge info; names with no matching direct child of the
                // launcher are skipped.
                foreach (var rightSideLidName in modelFudgeInfo.SsRightSideLidNameArray)
                {
                    var rightSideLid = ssGo.Children()
                        .FirstOrDefault(y => y.name.Equals(rightSideLidName));
                    if (rightSideLid != null)
                    {
                        rightSideLid.transform.DOLocalRotate(new Vector3(0, 10, 0), 2f);
                    }
                }

                // Left lids turn to −10 on local Y, mirroring the +10 of the right lids, both over
                // two seconds.
                foreach (var leftSideLidName in modelFudgeInfo.SsLeftSideLidNameArray)
                {
                    var rightSideLid = ssGo.Children()
                        .FirstOrDefault(y => y.name.Equals(leftSideLidName));
                    if (rightSideLid != null)
                    {
                        rightSideLid.transform.DOLocalRotate(new Vector3(0, -10, 0), 2f);
                    }
                }
            }
        }

        public void ShootTorpedoSS()
        {
            int shootNum = 0;

            var seq = DOTween.Sequence();

            // Searches every descendant with the SUMF prefix, in hierarchy order.
            foreach (var muzzleTr in this.gameObject.Descendants()
                .Where(x => x.name.StartsWith("SUMF")).OfComponent<Transform>())
            {
                seq.AppendCallback(() =>
                {
                    var torpedoTr = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoControllerPrefab, muzzleTr, false);

                    // Starts 0.3 behind the muzzle along its local Z, and then moves in local
                    // space rather than world space, unlike the DD launch.
                    torpedoTr.localPosition = new Vector3(0, 0, -0.3f);
                    torpedoTr.localRotation = Quaternion.identity;

                    var innerSeq = DOTween.Sequence();

                    innerSeq.AppendCallback(() =>
                    {
                        var bubbleSmoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoShootBubblePrefab, muzzleTr, false);
                        bubbleSmoke.localPosition = Vector3.zero;
                        bubbleSmoke.localRotation = Quaternion.identity;

                        SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayTorpedoFire2Sound();
                    });

                    innerSeq.AppendCallback(() =>
                    {
                        var torpedoController = torpedoTr.GetComponent<BattleTorpedoController>();
                        torpedoController.MoveAsLocalSpace();
                    });

                    innerSeq.Play();
                });

                seq.AppendInterval(1f);

                shootNum += 1;

                // The break stops the loop after two muzzles, so a submarine fires at most two
                // torpedoes, one second apart.
                if (shootNum >= 2)
                {
                    break;
                }
            }

            seq.Play();
        }

        public void ShootTorpedoSUM01SS(int index)
        {
            var tt01Go = gameObject.Descendants()
                .FirstOrDefault(x => x.name.StartsWith("TT01"));

            if (tt01Go == null)
            {
                return;
            }

            // Same 1-based choice as ShootTorpedoSUM01DD, but under the first descendant whose
            // name starts with TT01.
            var sumfList = tt01Go.Children().Where(x => x.name.StartsWith("SUMF")).ToList();
            if (sumfList.Count < index)
            {
                return;
            }

            Transform muzzleTr = sumfList[index - 1].transform;

            var torpedoTr = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoControllerPrefab, muzzleTr, false);
            // Starts 0.25 behind the muzzle, slightly closer than the 0.3 used in ShootTorpedoSS.
            torpedoTr.localPosition = new Vector3(0, 0, -0.25f);
            torpedoTr.localRotation = Quaternion.identity;

            var torpedoController = torpedoTr.GetComponent<BattleTorpedoController>();

            var seq = DOTween.Sequence();

            seq.AppendCallback(() =>
            {
                var bubbleSmoke = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.TorpedoShootBubblePrefab, muzzleTr, false);
                bubbleSmoke.localPosition = Vector3.zero;
                bubbleSmoke.localRotation = Quaternion.identity;

                SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayTorpedoFire2Sound();
            });

            seq.AppendCallback(() =>
            {
                torpedoController.MoveAsLocalSpace();
            });

            seq.Play();
        }

        public void ShootAntiAirGun()
        {
            var seq = DOTween.Sequence();

            List<Transform> muzzleTrList = this.gameObject.Descendants()
                .Where(x => x.name.StartsWith("AAGF"))
                .OfComponent<Transform>().ToList();

            var firstMuzzleTrList = new List<Transform>();
            var secondMuzzleTrList = new List<Transform>();
            var thirdMuzzleTrList = new List<Transform>();

            // Splits the muzzles round-robin by position: with five muzzles, the waves are [0, 3],
            // [1, 4] and [2].
            for (int i = 0; i < muzzleTrList.Count; i++)
            {
                Transform muzzleTr = muzzleTrList[i];

                if (i % 3 == 0)
                {
                    firstMuzzleTrList.Add(muzzleTr);
                }
                else if (i % 3 == 1)
                {
                    secondMuzzleTrList.Add(muzzleTr);
                }
                else
                {
                    thirdMuzzleTrList.Add(muzzleTr);
                }
            }

            // With no AAGF muzzles all three waves run empty and spawn nothing.
            seq.AppendCallback(() =>
            {
                foreach (var muzzleTr in firstMuzzleTrList)
                {
                    var ins = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.AntiairGunAttackParticlePrefab, muzzleTr, false);
                    ins.localPosition = new Vector3(0, 0, 0);
                    ins.localRotation = Quaternion.identity;
                }
            });

            // Waves are one second apart, so the third starts two seconds after the first.
            seq.AppendInterval(1);

            seq.AppendCallback(() =>
            {
                foreach (var muzzleTr in secondMuzzleTrList)
                {
                    var ins = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.AntiairGunAttackParticlePrefab, muzzleTr, false);
                    ins.localPosition = new Vector3(0, 0, 0);
                    ins.localRotation = Quaternion.identity;
                }
            });

            seq.AppendInterval(1);

            seq.AppendCallback(() =>
            {
                foreach (var muzzleTr in thirdMuzzleTrList)
                {
                    var ins = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.AntiairGunAttackParticlePrefab, muzzleTr, false);
                    ins.localPosition = new Vector3(0, 0, 0);
                    ins.localRotation = Quaternion.identity;
                }
            });

            seq.Play();
        }

        public void CreateMissWaterPillar(Transform targetTr, int count = 1, float interval = 0.1f)
        {
            Sequence seq = DOTween.Sequence();

            // With count 0 the sequence is empty, but the water sound below still plays.
            for (int i = 0; i < count; i++)
            {
                seq.AppendCallback(() =>
                {
                    var misswater = Instantiate(SingletonMonoBehaviour<AttackEffect>.Instance.EffectPrefabs.WaterColumnParticlePrefab);
                    // Picks a side at random, then a distance of 1 to 2 units along world X, so a
                    // column never lands within one unit of the target's centre sideways.
                    bool lrSelect = UnityEngine.Random.value < 0.5f;
                    float lrPos = UnityEngine.Random.Range(1f, 2f) * (lrSelect ? -1 : 1);

                    // Offsets use world axes, not the target's own, with up to 3 units either way
                    // along world Z.
                    float frontPos = UnityEngine.Random.Range(-3f, 3f);

                    misswater.transform.position = targetTr.position + new Vector3(lrPos, 0.1f, frontPos);
                });

                seq.AppendInterval(interval);
            }

            seq.Play();

            // Played once when the method is called, not once for each column.
            SingletonMonoBehaviour<BattleSoundEffectManager>.Instance.PlayWaterColumnSound();
        }

        public void CreateAirplaneIfCarrier(int airplaneModelIndex)
        {
            // Goes ahead only when the air-prefab dictionary has been loaded, but reads prefabs
            // from the ground-prefab dictionary.
            if (SingletonMonoBehaviour<BattleAssetBundleLoader>.Instance.AirplaneAirPrefabsDictionary != null)
            {
                // The clone is named AirplaneGroup(Clone), which RemoveAirplaneIfCarrier still
                // matches by prefix; it is created even if the model index is not found.
                var group = Instantiate(new GameObject("AirplaneGroup"), transform, false);

                if (SingletonMonoBehaviour<BattleAssetBundleLoader>.Instance.AirplaneGroundPrefabsDictionary.ContainsKey(airplaneModelIndex))
                {
                    var airplanePrfabList = SingletonMonoBehaviour<BattleAssetBundleLoader>.Instance.AirplaneGroundPrefabsDictionary[airplaneModelIndex];
                    // Damaged prefabs sit under the key ten below the model index, e.g. index 15
                    // reads key 5, and that key must also exist.
                    var damagedAirplanePrfabList = SingletonMonoBehaviour<BattleAssetBundleLoader>.Instance.AirplaneGroundPrefabsDictionary[airplaneModelIndex - 10];

                    var apronNullData = NullObjectInfo.GetApronNullData();
                    for (int i = 0; i < apronNullData.IsExist.Length; i++)
                    {
                        bool isExist = apronNullData.IsExist[i];
                        if (isExist)
                        {
                            Vector3 localPos = apronNullData.LocalPositionArray[i];
                            Vector3 eulerAngles = apronNullData.EulerAnglesArray[i];

                            GameObject airplanePrfab = null;

                            // Apron slots 0 to 2 get the first damaged prefab; slot 3 and above
                            // get the first normal prefab.
                            if (i < 3)
                            {
                                airplanePrfab = Instantiate(damagedAirplanePrfabList[0], group.transform, false);
                            }
                            else
                            {
                                airplanePrfab = Instantiate(airplanePrfabList[0], group.transform, false);
                            }

                            // Keeps the prefab's own X rotation and takes only Y and Z from the
                            // apron data.
                            var rot = airplanePrfab.transform.localEulerAngles;

                            airplanePrfab.transform.localPosition = localPos;
                            airplanePrfab.transform.localEulerAngles = new Vector3(rot.x, eulerAngles.y, eulerAngles.z);
                        }
                    }

                    // Puts one more plane at each direct child with the LNC0 prefix, copying only
                    // its local position.
                    var smokeGoList = gameObject.Children()
                        .Where(x => x.name.StartsWith("LNC0"));

                    foreach (var smokeGo in smokeGoList)
                    {
                        var airplanePrfab = Instantiate(airplanePrfabList[0], group.transform, false);
                        airplanePrfab.transform.localPosition = smokeGo.transform.localPosition;
                    }
                }
            }
        }

        public void CreateAirplaneIfCarrierForHome(GameObject prefab)
        {
            // Same apron placement as the battle version, but every slot uses the prefab passed in
            // and there is no LNC0 step.
            var group = Instantiate(new GameObject("AirplaneGroup"), transform, false);

            var apronNullData = NullObjectInfo.GetApronNullData();
            for (int i = 0; i < apronNullData.IsExist.Length; i++)
            {
                bool isExist = apronNullData.IsExist[i];
                if (isExist)
                {
                    Vector3 localPos = apronNullData.LocalPositionArray[i];
                    Vector3 eulerAngles = apronNullData.EulerAnglesArray[i];

                    var airplanePrfab = Instantiate(prefab, group.transform, false);

                    var rot = airplanePrfab.transform.localEulerAngles;

                    airplanePrfab.transform.localPosition = localPos;
                    airplanePrfab.transform.localEulerAngles = new Vector3(rot.x, eulerAngles.y, eulerAngles.z);
                }
            }
        }

        public void RemoveAirplaneIfCarrier()
        {
            // Matches by prefix, so it removes the AirplaneGroup(Clone) objects made by both
            // creation methods, at any depth under this ship.
            gameObject.Descendants()
                .Destroy(x => x.name.StartsWith("AirplaneGroup"), false);
        }
    }
}
