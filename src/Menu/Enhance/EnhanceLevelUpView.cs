/*
 * Draws the level-up panel and exposes its controls to the presenter. Awake sets the empty state.
 * SetStatus either blanks everything when nothing is selected or fills in the costs, the level and
 * capability lines with rich-text colour tags, and six stats coloured by increase. The presenter
 * calls SetStatus from UpdateDisp, and calls SetMiniIcon and SetTargetNameBelong whenever the
 * target changes.
 */
namespace Marine.Menu.Enhance
{
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 強化・改修のレベルアップ処理の表示担当クラス
	/// </summary>
	public class EnhanceLevelUpView : EnhanceViewBase
	{
		/// <summary>
		/// Exposed so the presenter can turn off vertical scrolling during the tutorial.
		/// </summary>
		[SerializeField]
		private ScrollRect scroll = null;

		/// <summary>
		/// 選択前に表示するテキスト
		/// </summary>
		[SerializeField]
		private Text noneText = null;

		[SerializeField]
		private Transform iconLayer = null;

		[SerializeField]
		private Text targetName = null;

		[SerializeField]
		private Text targetBelong = null;
		/// <summary>
		/// ステータス上昇比較表示
		/// </summary>
		[SerializeField]
		private Status status;

		/// <summary>
		/// 限界突破がonかoffかを表示するトグル
		/// </summary>
		[SerializeField]
		private Toggle fullLevelUpToggle = null;
		/// <summary>
		/// The presenter sets this group's alpha to show whether bulk level-up is open.
		/// </summary>
		[SerializeField]
		private CanvasGroup bulkLevelupGroup = null;

		[SerializeField]
		private SortButtonStatus sortStatus = null;

		/// <summary>
		/// レベルアップ演出用
		/// </summary>
		[SerializeField]
		private PopupAlert levelUpAnime;

		[SerializeField]
		private MaterialBoardMini currency = null;

		[SerializeField]
		private MaterialBoardMini steel = null;


		/// <summary>
		/// 改装アップ時のステータス上昇比較表示
		/// </summary>
		[System.Serializable]
		private struct Status
		{
			[SerializeField]
			public Text level;
			[SerializeField]
			public Text capability;
			[SerializeField]
			public Text hp;
			[SerializeField]
			public Text fire;
			[SerializeField]
			public Text torpedo;
			[SerializeField]
			public Text armor;
			[SerializeField]
			public Text speed;
			[SerializeField]
			public Text accuracy;
		}

		#region アクセサ
		public SortButtonStatus SortStatus { get { return sortStatus; } }
		public Toggle FullLevelUpToggle { get { return fullLevelUpToggle; } }

		public CanvasGroup BulkLevelupGroup { get { return bulkLevelupGroup; } }

		public PopupAlert LevelUpAnime { get { return levelUpAnime; } }

		public ScrollRect Scroll { get { return scroll; } }

		#endregion

		/// <summary>
		/// 初期化用
		/// </summary>
		public void Awake()
		{
			// This is the same zeroed text as an unselected SetStatus; text colours and icons are
			// left as they are.
			targetName.text = null;
			targetBelong.text = null;
			currency.SetEmpty(true);
			steel.SetEmpty(true);
			status.level.text = "0/0";
			status.capability.text = "0";
			status.hp.text = "0";
			status.fire.text = "0";
			status.torpedo.text = "0";
			status.armor.text = "0";
			status.speed.text = "0";
			status.accuracy.text = "0";
		}

		/// <summary>
		/// アイコンをセットして表示
		/// </summary>
		/// <param name="icon">アイコン情報（オブジェクトが生成する前の状態）</param>
		public void SetMiniIcon(GameObject icon)
		{
			//以前の艦船アイコンを削除
			for (int i = 0; i < iconLayer.childCount; i++)
			{
				// Destroy takes effect only at the end of the frame, so childCount stays fixed and
				// every index stays valid during this loop.
				Transform child = iconLayer.GetChild(i);
				Destroy(child.gameObject);
			}

			//新規艦船アイコンの追加
			if (icon != null)
			{
				// The given icon is moved under the layer, not copied. Passing false keeps its
				// local layout, and it survives because the destroy loop has already finished.
				icon.transform.SetParent(iconLayer, false);
			}
		}

		/// <summary>
		/// 艦船の名前と所属表示をセットして表示更新
		/// </summary>
		/// <param name="name">艦船の名前</param>
		/// <param name="isSelected">選択されているか</param>
		public void SetTargetNameBelong(string name, string belong, bool isSelected)
		{
			// When nothing is selected both labels are cleared, whatever strings were passed in.
			if (!isSelected)
			{
				targetName.text = null;
				targetBelong.text = null;
				return;
			}
			targetName.text = name;
			targetBelong.text = belong;
		}

		/// <summary>
		/// レベルアップ後のステータスの情報をセットして表示
		/// </summary>
		/// <param name="model">状態のモデル（デフォルト側）</param>
		/// <param name="statusModel">状態のモデル（改装後）</param>
		/// <param name="level">現在のレベル</param>
		/// <param name="capLevel">最大レベル</param>
		/// <param name="isSelected">選択されているか</param>
		public void SetStatus(EnhanceLevelUpModelBase model, EnhanceLevelupStatusModel statusModel, int level, int capLevel, int maxLevel, bool isSelected)
		{
			if (!isSelected)
			{
				currency.SetEmpty(true);
				steel.SetEmpty(true);
				status.level.text = "0/0";
				status.capability.text = "0";
				status.hp.text = "0";
				status.fire.text = "0";
				status.torpedo.text = "0";
				status.armor.text = "0";
				status.speed.text = "0";
				status.accuracy.text = "0";

				// A difference of zero resets each colour to black.
				SetTextColor(status.level, 0, 0);
				SetTextColor(status.capability, 0, 0);
				SetTextColor(status.hp, 0, 0);
				SetTextColor(status.fire, 0, 0);
				SetTextColor(status.torpedo, 0, 0);
				SetTextColor(status.armor, 0, 0);
				SetTextColor(status.speed, 0, 0);
				SetTextColor(status.accuracy, 0, 0);

				for (int i = 0; i < iconLayer.childCount; i++)
				{
					Transform child = iconLayer.GetChild(i);
					Destroy(child.gameObject);
				}

				// Passing false clears both labels.
				SetTargetNameBelong(string.Empty, string.Empty, false);

				return;
			}

			// From here on, statusModel and its Before and After must be non-null, since every
			// line below reads them.
			currency.Setup(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, statusModel.NeedCurrency));
			steel.Setup(ItemManager.CreateImportantItem(ImportantItem.ResourceIron, statusModel.NeedSteel));

			// Below the maximum, the line shows the current level, an arrow and the coloured
			// preview level. For example, level 10, preview 15 and maximum 70 show 10 → 15/70. At
			// the maximum it shows only level/max, such as 70/70, and the current capability.
			if (level != maxLevel)
			{
				status.level.text = string.Format("{0} → <color=\"{3}\">{1}</color>/{2}", level, statusModel.Level, maxLevel, MenuConfig.HighColorOnPaperCode);
				status.capability.text = string.Format("{0} → <color={2}>{1}</color>", statusModel.Before.Capability, statusModel.After.Capability, MenuConfig.HighColorOnPaperCode);
			}
			else
			{
				status.level.text = string.Format("{0}/{1}", level, maxLevel);
				status.capability.text = statusModel.Before.Capability.ToString();
			}

			// When the cap is below the maximum, a red limit label with the cap level is added.
			// For example, cap 50 and maximum 70 add it, while cap 70 does not.
			if (capLevel < maxLevel)
			{
				status.level.text += string.Format(" <color=red>制限Lv.{0}</color>", capLevel);
			}

			// The six stats show only their after values; the colour alone marks a rise.
			status.hp.text = statusModel.After.Hp.ToString();
			status.fire.text = statusModel.After.FirePower.ToString();
			status.torpedo.text = statusModel.After.Torpedo.ToString();
			status.armor.text = statusModel.After.Armor.ToString();
			status.speed.text = statusModel.After.Speed.ToString();
			status.accuracy.text = statusModel.After.Accuracy.ToString();

			SetTextColor(status.hp, statusModel.Before.Hp, statusModel.After.Hp);
			SetTextColor(status.fire, statusModel.Before.FirePower, statusModel.After.FirePower);
			SetTextColor(status.torpedo, statusModel.Before.Torpedo, statusModel.After.Torpedo);
			SetTextColor(status.armor, statusModel.Before.Armor, statusModel.After.Armor);
			SetTextColor(status.speed, statusModel.Before.Speed, statusModel.After.Speed);
			SetTextColor(status.accuracy, statusModel.Before.Accuracy, statusModel.After.Accuracy);
		}

		/// <summary>
		/// テキストの色をセットする
		/// </summary>
		/// <param name="text">テキスト情報</param>
		/// <param name="before">増加前の項目</param>
		/// <param name="after">増加後の項目</param>
		public void SetTextColor(Text text, int before, int after)
		{
			// Text turns to the highlight colour only when after is greater than before. Equal
			// values and decreases both stay black.
			text.color = Color.black;
			int value = after - before;
			if (value > 0)
			{
				text.color = MenuConfig.HighColorOnPaper;
			}
		}

		/// <summary>
		/// 初期表示の表示のセット
		/// </summary>
		/// <param name="isNone">表示するか</param>
		public void SetNoneText(bool isNone)
		{
			// Turns the prompt shown before any selection on or off.
			noneText.gameObject.SetActive(isNone);
		}
	}
}
