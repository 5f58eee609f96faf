/*
 * Fills one ship's icon on the battle result screen from a BattleLogicShipData and can then
 * overlay its damage state. Setup picks player or enemy art for the background and outcome line,
 * loads the ship image through a callback and fades it in, and shows rarity stars, the flagship
 * mark or order number, level, name and contribution. It can also show the special-attack mark.
 * ShowDamagedEffect is a separate call that adds state icons under stateHolderTr, and MvpHolderTr
 * gives callers a place to attach an MVP display.
 */
using DG.Tweening;
using Marine.Battle.Logic;
using Marine.Menu.Home;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Battle.Result {

	public class BattleResultShipIconController : MonoBehaviour {

		/// <summary>艦アイコンの背景画像</summary>
		[SerializeField]
		private Image bgImage;
		/// <summary>艦アイコンの艦種マーク背景画像</summary>
		[SerializeField]
		private Image shipCategoryBGImage;
		/// <summary>艦アイコンの艦種マーク画像</summary>
		[SerializeField]
		private Image shipCategoryImage;
		/// <summary> レアリティの星画像配列 </summary>
		[SerializeField]
		private Image[] rarityStarImageArray;
		/// <summary> 旗艦アイコン画像 </summary>
		[SerializeField]
		private Image flagShipIconImage;
		/// <summary> 艦の順番テキスト（旗艦の時はここには入らない） </summary>
		[SerializeField]
		private Text shipNumberText;
		/// <summary> 必殺攻撃アイコン画像 </summary>
		[SerializeField]
		private Image specialAtatckImage;
		/// <summary> 艦船画像 </summary>
		[SerializeField]
		private Image shipImage;
		/// <summary> 艦船レベルテキスト </summary>
		[SerializeField]
		private Text shipLvText;
		/// <summary> 艦船名テキスト </summary>
		[SerializeField]
		private Text shipNameText;
		/// <summary> 撃沈エフェクトのグレーアウト画像 </summary>
		[SerializeField]
		private Image grayOutImage;
		/// <summary>状態アイコンの生成の親になる</summary>
		[SerializeField]
		private RectTransform stateHolderTr;
		/// <summary> 戦果表示の親になるRectTransform </summary>
		[SerializeField]
		private RectTransform outcomeTr;
		/// <summary> MVP表示の親になるRectTransform </summary>
		[SerializeField]
		private RectTransform mvpHolderTr;
		/// <summary>
		/// Shows the ship's Contribution value as plain text, filled in by Setup.
		/// </summary>
		[SerializeField]
		private Text outcomeText;
		/// <summary>戦果表示の線画像</summary>
		[SerializeField]
		private Image outcomeLineImage;
		/// <summary>味方艦背景スプライト</summary>
		[SerializeField]
		private Sprite playerBgSprite;
		/// <summary>敵艦背景スプライト</summary>
		[SerializeField]
		private Sprite enemyBgSprite;
		/// <summary>味方艦の戦果表示の線スプライト</summary>
		[SerializeField]
		private Sprite playerOutcomeLineSprite;
		/// <summary>敵艦の戦果表示の線スプライト</summary>
		[SerializeField]
		private Sprite enemyOutcomeLineSprite;
		/// <summary>
		/// One prefab per damage state; ShowDamagedEffect instantiates the matching one as a child
		/// of stateHolderTr.
		/// </summary>
		[Header("状態アイコン===")]
		[SerializeField]
		[Header("小破アイコンのPrefab")]
		protected GameObject lowDamagedPrefab;
		[SerializeField]
		[Header("中破アイコンのPrefab")]
		protected GameObject mediumDamagedPrefab;
		[SerializeField]
		[Header("大破アイコンのPrefab")]
		protected GameObject highDamagedPrefab;
		[SerializeField]
		[Header("撃沈アイコンのPrefab")]
		protected GameObject sinkingTextPrefab;

		public RectTransform MvpHolderTr{
			get { return mvpHolderTr; }
		}

		/// <summary>
		/// 艦アイコンのセットアップ
		/// </summary>
		/// <param name="shipData">Ship data.</param>
		/// <param name="isShowSpecialAttack">Is show special attack.</param>
		public void Setup(BattleLogicShipData shipData, bool isShowSpecialAttack = false)
		{
			// IsPlayer chooses between the player and enemy sprites here and again for the outcome
			// line and its position further down.
			this.bgImage.sprite = shipData.IsPlayer ? playerBgSprite : enemyBgSprite;
			shipCategoryImage.sprite = SingletonMonoBehaviour<GameManager>.Instance.BasicAssets.Ship.GetCategory(shipData.Category).IconSmall;

			//中サイズの艦船アイコンを読み込む
			IconLoader.LoadShipIconMiddle(gameObject, shipData.ImageId, (sp) => {
				this.shipImage.sprite = sp;
				//艦船画像をフェードイン
				shipImage.DOFade(1f, 0.25f);
			});

			// Stars are counted from 1 against Rarity: with 5 star images and Rarity 3, stars 1 to
			// 3 are enabled and 4 and 5 disabled; a Rarity above the array length enables every
			// star.
			for(int i = 1; i <= rarityStarImageArray.Length; i++){
				this.rarityStarImageArray[i - 1].enabled = i <= shipData.Rarity;
			}
				
			// Index 1 is the flagship, so its number text is hidden and the flag icon keeps the
			// state it already has; every other ship hides the flag icon and shows its Index as
			// text instead.
			if (shipData.Index == 1) {
				//先頭艦は旗艦
				this.shipNumberText.enabled = false;
			} else {
				this.flagShipIconImage.enabled = false;
				shipNumberText.text = shipData.Index.ToString();
			}
			shipLvText.text = $"Lv.{shipData.Level}";
			shipNameText.text = shipData.Name;
			// The outcome display sits 320 units to the left of the icon for player ships and 320
			// units to the right for enemy ships.
			outcomeTr.anchoredPosition = new Vector2(shipData.IsPlayer ? -320 : 320, 0);
			outcomeLineImage.sprite = shipData.IsPlayer ? playerOutcomeLineSprite : enemyOutcomeLineSprite;
			outcomeText.text = shipData.Contribution.ToString();
			// The special-attack mark is off unless the caller asks for it and HomeModel also
			// reports a special attack for the ship's MasterId.
			specialAtatckImage.enabled = false;
			if (isShowSpecialAttack) {
				if (SingletonClass<HomeModel>.Instance.CheckSpecialAttack(shipData.MasterId)) {
					specialAtatckImage.enabled = true;
				}
			}
		}

		/// <summary>
		/// 艦船の状態アイコンを表示する
		/// </summary>
		/// <param name="state">State.</param>
		public void ShowDamagedEffect(BattleDamageState state){

			// Each call instantiates a new icon, so two calls stack two icons under stateHolderTr;
			// any state not listed falls to the default branch and adds nothing.
			switch (state) {
			case BattleDamageState.Sank:
				//アイコンをグレーアウト
				this.grayOutImage.enabled = true;
				this.shipImage.color = Color.gray;
				this.shipCategoryBGImage.color = Color.gray;
				// Only sinking also grays the ship image and category background and fires the
				// Start trigger on the instantiated text, so that prefab must carry an Animator or
				// GetComponent returns null here.
				GameObject sinkingTextGameObject = Instantiate<GameObject>(sinkingTextPrefab, stateHolderTr, false);
				sinkingTextGameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				Animator animator = sinkingTextGameObject.GetComponent<Animator>();
				animator.SetTrigger("Start");
				break;
			case BattleDamageState.HighDamaged:
				Instantiate<GameObject>(highDamagedPrefab, stateHolderTr, false);
				break;
			case BattleDamageState.MediumDamaged:
				Instantiate<GameObject>(mediumDamagedPrefab, stateHolderTr, false);
				break;
			case BattleDamageState.LowDamaged:
				Instantiate<GameObject>(lowDamagedPrefab, stateHolderTr, false);
				break;
			default:
				break;
			}
		}
	}
}
