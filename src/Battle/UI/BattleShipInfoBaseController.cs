/*
 * Drives one ship's battle info panel: the ship category icon, a layered HP bar, an airplane
 * counter, buff icons, and marks for damage level and hit effects. Initialize resets the panel and
 * Show plays its entry animation. UpdateHPBar sets the background layer at once, then runs a
 * DOTween sequence that moves the foreground fill and fades the background. When that sequence
 * completes, it spawns the damage-level mark and any effect prefab. The class keeps one shared
 * sequence, which is killed and rebuilt on every update, and the last damage state shown, so that
 * a mark is spawned only when the level changes. Awake must run before UpdateHPBar because it
 * creates the sequence and fetches the CanvasGroup.
 */
namespace Marine.Battle.UI
{
    using UnityEngine;
    using UnityEngine.UI;
    using Unity.Linq;
    using DG.Tweening;
    using System;
    using UniRx.Triggers;
    using UniRx;

    public class BattleShipInfoBaseController : MonoBehaviour
    {
        [SerializeField]
        Image shipCategoryImage;
        /// <summary>
        /// The HP bar has three layers. The background layer marks the HP being lost or gained and
        /// then fades out, the foreground layer tweens to the new HP, and the full layer is shown
        /// through its CanvasGroup alpha only while HP is at maximum.
        /// </summary>
        [SerializeField]
        Image currentHPBGImage;
        [SerializeField]
        Image currentHPFGImage;
        [SerializeField]
        Image currentHPFGFullImage;
        [SerializeField]
        RectTransform airplaneCountGroup;
        [SerializeField]
        Image airplaneIconImage;
        [SerializeField]
        Text airplaneCountText;
        [SerializeField]
        RectTransform buffIconGroup;
        [SerializeField]
        RectTransform damageNumberGroupTr = null;
        public RectTransform DamageNumberGroupTr
        {
            get
            {
                return damageNumberGroupTr;
            }
        }
        /// <summary>
        /// Parent for damage-level marks and hit-effect UI; every new damage-level mark first
        /// destroys all of its children, effect instances included.
        /// </summary>
        [SerializeField]
        RectTransform damageMarkGroupTr = null;

        [Header("Sprite")]

        [SerializeField]
        Sprite[] playerShipCategorySpriteArray;
        [SerializeField]
        Sprite[] enemyShipCategorySpriteArray;
        [SerializeField]
        Sprite[] airplaneSpriteArray;

        [Header("ScriptableObject")]

        [SerializeField]
        AttackEffectParameter attackEffectParameter;
        [SerializeField]
        BattleUIPrefabsScriptableObject battleUIPrefabs;

        [Header("プレハブ")]

        [SerializeField]
        Image buffIconImagePrefab = null;

        /// <summary>
        /// Fetched lazily on the first Show call rather than in Awake.
        /// </summary>
        Animator animator;

        Sequence tweenSequence;
        /// <summary>
        /// Records the last damage-level mark spawned, so repeated hits at the same level do not
        /// respawn it. The sank branch does not update it.
        /// </summary>
        BattleDamageState damageState = BattleDamageState.Normal;
        CanvasGroup currentHPFGFullCanvasGroup;
        /// <summary>
        /// Set only for category 2 ships; for other ships it keeps its previous value, or 0 if it
        /// was never set.
        /// </summary>
        int maxAirplaneCount;

        void Awake()
        {
            tweenSequence = DOTween.Sequence();
            // The full-HP image must carry a CanvasGroup; otherwise this field is null and
            // UpdateHPBar fails when it sets the alpha.
            currentHPFGFullCanvasGroup = currentHPFGFullImage.GetComponent<CanvasGroup>();
        }

        public void Initialize(bool isPlayer, int shipCategory, int airplaneCount = 0)
        {
            // A shipCategory of 0 indexes element -1 and throws IndexOutOfRangeException.
            shipCategoryImage.sprite = isPlayer ? playerShipCategorySpriteArray[shipCategory - 1] : enemyShipCategorySpriteArray[shipCategory - 1];
            
            currentHPBGImage.fillAmount = 1f;
            currentHPFGImage.fillAmount = 1f;
            currentHPFGFullImage.fillAmount = 1f;
            
            // Only category 2 shows the airplane counter, and it starts full: an airplaneCount of
            // 12 displays "12/12" and becomes the denominator for UpdateAirplaneCount.
            if (shipCategory == 2)
            {
                maxAirplaneCount = airplaneCount;

                airplaneCountGroup.gameObject.SetActive(true);
                airplaneCountText.text = $"{airplaneCount}/{airplaneCount}";
            }
            else
            {
                airplaneCountGroup.gameObject.SetActive(false);
            }
        }
        
        public void Show()
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            
            // If the animator is already in Stay, Stay restarts from time 0 instead of replaying
            // Show; from any other state, Show plays from its start.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Stay"))
            {
                animator.Play("Stay", 0, 0f);
            }
            else
            {
                animator.Play("Show", 0, 0f);
            }
        }

        public void UpdateHPBar(int maxHp, int currentHp, int damage, BattleUIEffectType uiEffectType = BattleUIEffectType.None, bool isSurvived = false, Action onComplete = null)
        {
            // A negative damage heals, and the result is clamped into 0..maxHp. For example,
            // current 30 with damage 50 gives 0, and current 90 with damage -20 gives 110, clamped
            // to 100.
            int afterHp = Mathf.Clamp(currentHp - damage, 0, maxHp);

            // The ratios drive the fill amounts, for example 30/100 = 0.3. maxHp must be positive,
            // because 0 makes both ratios non-finite.
            float afterHpFillRatio = (float)afterHp / maxHp;
            float currentHpFillRatio = (float)currentHp / maxHp;
            // The full overlay is hidden whenever the result is below maximum. It is shown again
            // only in OnComplete, and only when afterHp equals maxHp.
            if (maxHp != afterHp)
            {
                currentHPFGFullCanvasGroup.alpha = 0f;
            }

            // On damage, the background is set to the pre-hit level and made opaque, so it shows
            // the lost chunk while the foreground shrinks. If a tween is still running, the
            // foreground keeps its mid-tween fill, and the new tween starts from there instead of
            // snapping.
            if (damage > 0)
            {
                currentHPBGImage.fillAmount = currentHpFillRatio;
                currentHPBGImage.color = Color.white;

                if (!tweenSequence.IsPlaying()){
                    currentHPFGImage.fillAmount = currentHpFillRatio;
                }
            }
            // On healing, the background jumps to the new level and the foreground then grows from
            // the old level up to it. A damage of 0 enters neither branch, leaving the background
            // as it was.
            if (damage < 0)
            {
                currentHPBGImage.fillAmount = afterHpFillRatio;
                currentHPBGImage.color = Color.white;
                
                if (!tweenSequence.IsPlaying())
                {
                     currentHPFGImage.fillAmount = currentHpFillRatio;
                }
            }
            // Killing the previous sequence without completing it means its OnComplete never runs,
            // so an interrupted update spawns no marks and never invokes its onComplete.
            if (tweenSequence.IsPlaying())
            {
                tweenSequence.Kill();
            }
            
            tweenSequence = DOTween.Sequence();

            // The foreground fill tween runs first, then the background fades to alpha 0. Its
            // color is reset to opaque white on the next nonzero update.
            tweenSequence.Append(currentHPFGImage.DOFillAmount(afterHpFillRatio, attackEffectParameter.DurationOfHpFGDecrease));
            tweenSequence.Append(currentHPBGImage.DOFade(0f, attackEffectParameter.DurationOfHpBGFadeOut));

            tweenSequence.Play().OnComplete(() =>
            {
                if (maxHp == afterHp)
                {
                    currentHPFGFullCanvasGroup.alpha = 1f;
                }
                // The damage level is derived from maxHp and the clamped afterHp, not from the
                // damage amount.
                BattleDamageState state = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(maxHp, afterHp);
                // The sinking text replaces any existing marks and is never dismissed through
                // Hide. If isSurvived is true, a sank state matches none of the branches below, so
                // no mark appears.
                if (state == BattleDamageState.Sank && !isSurvived)
                {
                    // 海没
                    damageMarkGroupTr.gameObject.Children().Destroy();
                    RectTransform instancedTransform = Instantiate<RectTransform>(battleUIPrefabs.SinkingTextUIPrefab, damageMarkGroupTr, false);
                    instancedTransform.GetComponent<Animator>().SetTrigger("Start");
                }
                else if (state == BattleDamageState.HighDamaged)
                {
                    // 大破
                    if (damageState != BattleDamageState.HighDamaged)
                    {
                        damageMarkGroupTr.gameObject.Children().Destroy();
                        RectTransform instancedTransform = Instantiate<RectTransform>(battleUIPrefabs.HighDamageUIPrefab, damageMarkGroupTr, false);

                        Animator uiAnimator = instancedTransform.GetComponent<Animator>();

                        uiAnimator.EndAsObservable("Stay", 0).Subscribe(info => 
                        {
                            uiAnimator.SetTrigger("Hide");
                        });

                        damageState = BattleDamageState.HighDamaged;
                    }
                }
                else if (state == BattleDamageState.MediumDamaged)
                {
                    // 中破
                    if (damageState != BattleDamageState.MediumDamaged)
                    {
                        damageMarkGroupTr.gameObject.Children().Destroy();
                        RectTransform instancedTransform = Instantiate<RectTransform>(battleUIPrefabs.MediumDamageUIPrefab, damageMarkGroupTr, false);
                        Animator uiAnimator = instancedTransform.GetComponent<Animator>();

                        uiAnimator.EndAsObservable("Stay", 0).Subscribe(info =>
                        {
                            uiAnimator.SetTrigger("Hide");
                        });

                        damageState = BattleDamageState.MediumDamaged;
                    }
                }
                else if (state == BattleDamageState.LowDamaged)
                {
                    // 小破
                    if (damageState != BattleDamageState.LowDamaged)
                    {
                        damageMarkGroupTr.gameObject.Children().Destroy();
                        RectTransform instancedTransform = Instantiate<RectTransform>(battleUIPrefabs.LowDamageUIPrefab, damageMarkGroupTr, false);
                        Animator uiAnimator = instancedTransform.GetComponent<Animator>();

                        uiAnimator.EndAsObservable("Stay", 0).Subscribe(info =>
                        {
                            uiAnimator.SetTrigger("Hide");
                        });

                        damageState = BattleDamageState.LowDamaged;
                    }
                }

                // The effect overlay is independent of the damage level; None or any unlisted
                // effect type leaves instanceUI null, and nothing is spawned.
                RectTransform instanceUI = null;

                switch (uiEffectType)
                {
                    case BattleUIEffectType.FireSpread:
                        instanceUI = battleUIPrefabs.FireSpreadPrefab;
                        break;

                    case BattleUIEffectType.Broken:
                        instanceUI = battleUIPrefabs.BrokenPrefab;
                        break;

                    case BattleUIEffectType.Recovery:
                        instanceUI = battleUIPrefabs.RecoveryPrefab;
                        break;
                }

                if (instanceUI != null)
                {
                    RectTransform instancedTransform = Instantiate<RectTransform>(instanceUI, damageMarkGroupTr, false);
                    Animator uiAnimator = instancedTransform.GetComponent<Animator>();

                    // Unlike damage-level marks, effect instances destroy themselves after hiding,
                    // so they do not pile up under the parent.
                    if (uiAnimator != null)
                    {
                        uiAnimator.EndAsObservable("Stay", 0).Subscribe(x =>
                        {
                            uiAnimator.SetTrigger("Hide");
                            uiAnimator.DestroyWhenFinished(null);
                        });
                    }
                }

                // Runs only if this sequence finishes; a later UpdateHPBar call that kills it
                // drops this callback.
                if (onComplete != null)
                {
                    onComplete();
                }
            });
        }

        public void UpdateAirplaneCount(int currentCount)
        {
            // Uses the maximum stored by Initialize; for example, 5 with a maximum of 12 shows
            // "5/12".
            airplaneCountText.text = $"{currentCount}/{maxAirplaneCount}";
        }

        public void AddBuffIcon(Sprite iconSprite)
        {
            // Icons accumulate on every call until ClearBuffIcons destroys all children of the
            // group.
            Image instancedImage = Instantiate<Image>(buffIconImagePrefab, buffIconGroup, false);
            instancedImage.sprite = iconSprite;
        }

        public void ClearBuffIcons()
        {
            buffIconGroup.gameObject.Children().Destroy();
        }
    }
}
