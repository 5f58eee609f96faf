/*
 * Drives one ship's fixed status panel. ShowInitialStatus sets the name, power and ship-number
 * icon and fills both HP bars. Each UpdateHPBar call then animates the foreground bar toward the
 * new HP, while the background bar marks the lost or regained part and fades out. When the
 * sequence ends, the damage mark under damageMarkGroupTr is swapped. Start must run first, because
 * it creates the sequence and caches the CanvasGroup that UpdateHPBar uses.
 */
using DG.Tweening;
using Unity.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.UI
{
    /// <summary>
    /// 艦隊戦における味方固定紹介欄のコントローラ
    /// </summary>
    public class BattleFixedShipInfoBaseController : MonoBehaviour
    {
        [SerializeField]
        private Image shipTypeImage = null;
        [SerializeField]
        private Text shipNameText = null;
        [SerializeField]
        private Image currentHPBGImage = null;
        [SerializeField]
        [Header("HPバー背景ダメージ用Sprite")]
        private Sprite currentHPBGSpriteDamage = null;
        [SerializeField]
        [Header("HPバー背景回復用Sprite")]
        private Sprite currentHPBGSpriteHeal = null;
        [SerializeField]
        private Image currentHPFGImage = null;
        [SerializeField]
        private RectTransform damageMarkGroupTr = null;
        [SerializeField]
        private Text shipPowerText = null;
        [SerializeField, ColorUsage(true)]
        private Color playerTextColor = default(Color);
        [SerializeField, ColorUsage(true)]
        private Color enemyTextColor = default(Color);
        [SerializeField]
        private Sprite[] shipNoSpriteArray = null;

        [SerializeField]
        private AttackEffectParameter attackEffectParameter = null;

        [SerializeField]
        private BattleUIPrefabsScriptableObject battleUIPrefabs = null;

        /// <summary>
        /// The running HP animation. UpdateHPBar kills it before starting a new one, so overlapping
        /// hits do not fight over the fill amounts.
        /// </summary>
        private Sequence tweenSequence = null;

        /// <summary>
        /// Records the last damage mark placed. It starts at Normal and lets the callback skip
        /// recreating a mark that is already shown.
        /// </summary>
        private BattleDamageState damageState = BattleDamageState.Normal;

        private CanvasGroup canvasGroup = null;

        private void Start()
        {
            this.canvasGroup = GetComponent<CanvasGroup>();
            this.tweenSequence = DOTween.Sequence();
        }

        /// <summary>
        /// 初期ステータス反映
        /// </summary>
        /// <param name="isPlayer"></param>
        /// <param name="shipName"></param>
        /// <param name="shipPower"></param>
        /// <param name="index"></param>
        public void ShowInitialStatus(bool isPlayer, string shipName, int shipPower, int index)
        {
            this.shipNameText.text = shipName;
            this.shipNameText.color = isPlayer ? playerTextColor : enemyTextColor;

            // Group-separated integer: 12345 becomes 12,345, using the current culture's
            // separator.
            this.shipPowerText.text = string.Format("{0:#,0}", shipPower);

            this.currentHPBGImage.fillAmount = 1f;
            this.currentHPFGImage.fillAmount = 1f;

            this.shipTypeImage.sprite = shipNoSpriteArray[index];
            this.shipTypeImage.SetNativeSize();
        }

        /// <summary>
        /// HPバーを更新する
        /// </summary>
        /// <param name="maxHp"></param>
        /// <param name="currentHp"></param>
        /// <param name="damage"></param>
        public void UpdateHPBar(int maxHp, int currentHp, int damage)
        {
            // maxHp must be positive. Example: maxHp 1000, currentHp 800 and damage 300 give
            // afterHp 500, afterFillAmount 0.5 and currentHPAmmount 0.8; a heal of -300 clamps
            // afterHp to 1000.
            int afterHp = Mathf.Clamp(currentHp - damage, 0, maxHp);
            float afterFillAmount = (float)afterHp / maxHp;
            float currentHPAmmount = (float)currentHp / maxHp;

            if(damage > 0)
            {
                currentHPBGImage.sprite = this.currentHPBGSpriteDamage;

                // The background stays at the pre-hit 0.8 while the foreground drains to 0.5, so
                // the gap shows the HP just lost.
                this.currentHPBGImage.fillAmount = currentHPAmmount;
                this.currentHPBGImage.color = Color.white;

                // If an earlier animation is still running, the foreground continues from where it
                // is instead of jumping back to the pre-hit value.
                if (!this.tweenSequence.IsPlaying())
                {
                    this.currentHPFGImage.fillAmount = currentHPAmmount;
                }
            }

            if (damage < 0)
            {
                currentHPBGImage.sprite = this.currentHPBGSpriteHeal;

                // For a heal, the background jumps straight to the new value and the foreground
                // then rises to meet it, exposing the regained part.
                this.currentHPBGImage.fillAmount = afterFillAmount;
                this.currentHPBGImage.color = Color.white;

                if (!this.tweenSequence.IsPlaying())
                {
                    this.currentHPFGImage.fillAmount = currentHPAmmount;
                }
            }

            // Damage of zero skips both blocks above, yet the sequence below still animates to the
            // same value and re-checks the damage state.
            if (this.tweenSequence.IsPlaying())
            {
                // Killing the old sequence drops its pending callback, so only the latest call
                // decides the mark.
                this.tweenSequence.Kill();
            }

            this.tweenSequence = DOTween.Sequence();
            this.tweenSequence
                .Append(this.currentHPFGImage.DOFillAmount(afterFillAmount, this.attackEffectParameter.DurationOfHpFGDecrease))
                .Append(this.currentHPBGImage.DOFade(0f, this.attackEffectParameter.DurationOfHpBGFadeOut))
                .AppendCallback(() =>
                {
                    // This local shadows the field: the field holds the previously shown mark, and
                    // the local holds the state for afterHp.
                    var damageState = SingletonClass<BattleCommonUtility>.Instance.GetDamageState(maxHp, afterHp);

                    // Only the four listed states act. A Normal result, for example after a heal,
                    // leaves any existing mark and the field unchanged.
                    if (damageState == BattleDamageState.Sank)
                    {
                        // Sank has no change check and is not stored in the field, so each call
                        // that ends sunk repeats the fade and creates a new sinking mark.
                        this.canvasGroup.DOFade(0.5f, 0.5f);
                        this.damageMarkGroupTr.gameObject.Children().Destroy();
                        
                        var markInstance = Instantiate(this.battleUIPrefabs.SinkingTextUIPrefab, this.damageMarkGroupTr, false);
                        markInstance.GetComponent<Animator>().SetTrigger("Start");

                    }
                    else if (damageState == BattleDamageState.HighDamaged)
                    {
                        if (this.damageState != BattleDamageState.HighDamaged)
                        {
                            this.damageMarkGroupTr.gameObject.Children().Destroy();
                            Instantiate(this.battleUIPrefabs.HighDamageUIPrefab, this.damageMarkGroupTr, false);
                            this.damageState = BattleDamageState.HighDamaged;
                        }
                    }
                    else if (damageState == BattleDamageState.MediumDamaged)
                    {
                        if (this.damageState != BattleDamageState.MediumDamaged)
                        {
                            this.damageMarkGroupTr.gameObject.Children().Destroy();
                            Instantiate(this.battleUIPrefabs.MediumDamageUIPrefab, this.damageMarkGroupTr, false);
                            this.damageState = BattleDamageState.MediumDamaged;
                        }
                    }
                    else if (damageState == BattleDamageState.LowDamaged)
                    {
                        if (this.damageState != BattleDamageState.LowDamaged)
                        {
                            this.damageMarkGroupTr.gameObject.Children().Destroy();
                            Instantiate(this.battleUIPrefabs.LowDamageUIPrefab, this.damageMarkGroupTr, false);
                            this.damageState = BattleDamageState.LowDamaged;
                        }
                    }
                });

            this.tweenSequence.Play();
        }
    }
}
