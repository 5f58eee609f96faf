/*
 * Fills the evolution panel for one evolution model. CreateMaterialList builds a fixed pool of
 * five material icons once. SetData hides the slots it does not need and fills the rest with each
 * required item against the player's own copy of it. It also shows the money cost, writes five
 * before/after stat pairs with coloured differences, and labels each skill row by its add-skill
 * state. CreateMaterialList must run before SetData, because SetData walks the icon array it
 * creates. Finally SetData passes the icon layer and the post-evolution rarity to a caller
 * callback, which builds the icon.
 */
namespace Marine.Menu.Enhance
{
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// 強化の進化用の表示担当クラス
	/// </summary>
	public class EnhanceEvolutionView : EnhanceViewBase
	{
		/// <summary>
		/// 素材の最大表示数
		/// </summary>
		private const int MaxMaterial = 5;

		/// <summary>
		/// Shows the money the evolution needs; SetData fills it on every call.
		/// </summary>
		[SerializeField]
		private MaterialBoardMini currency = null;

		/// <summary>
		/// 素材の親
		/// </summary>
		[SerializeField]
		private GameObject materialListObject = null;

		/// <summary>
		/// 強化後の情報表示（基本UIがパラメータを持っていないので仮）
		/// [0]...最大レベル
		/// [1]...キャパ
		/// [2]...燃料・弾薬消費量
		/// [3]...居住区
		/// [4]...装備数
		/// </summary>
		[SerializeField]
		private Text[] labels = null;

		/// <summary>
		/// This view creates no icon here; SetData hands this transform to the caller's
		/// onCreateIcon callback, which builds the icon under it.
		/// </summary>
		[SerializeField]
		private Transform iconLayer = null;

		/// <summary>
		/// 素材のアイコンスクリプト
		/// </summary>
		private MaterialIconPresenter[] materials = null;

		/// <summary>
		/// 練度の情報
		/// [0]...レベルと上限
		/// [1]...改装キャパ
		/// [2]...燃料・弾薬消費量
		/// [3]...居住区
		/// [4]...装備数
		/// </summary>
		[SerializeField]
		private Status level;
		[SerializeField]
		private Status capability;
		[SerializeField]
		private Status cost;
		[SerializeField]
		private Status crewSlot;
		[SerializeField]
		private Status partsSlot;

		[SerializeField]
		private Text[] skills;

		/// <summary>
		/// 強化前後の数値表示
		/// </summary>
		[System.Serializable]
		private struct Status
		{
			[SerializeField]
			public Text status;
			[SerializeField]
			public Text add;
		}

		/// <summary>
		/// 素材の親
		/// </summary>
		public GameObject MaterialListObject { get { return materialListObject; } }

		/// <summary>
		/// 強化後の情報表示（基本UIがパラメータを持っていないので仮）
		/// [0]...最大レベル
		/// [1]...キャパ
		/// [2]...燃料・弾薬消費量
		/// [3]...居住区
		/// [4]...装備数
		/// </summary>
		public Text[] Labels { get { return labels; } }

		/// <summary>
		/// 素材の表示スクリプト
		/// </summary>
		public MaterialIconPresenter[] Materials { get { return materials; } }

		/// <summary>
		/// 素材のアイコンを生成
		/// </summary>
		/// <param name="prefab"></param>
		public void CreateMaterialList(MaterialIconPresenter prefab)
		{
			// SetData reads this array, so this method has to run before SetData; with no array
			// there, SetData would throw on materials.Length.
			materials = new MaterialIconPresenter[MaxMaterial];
			for (int i = 0; i < MaxMaterial; i++)
			{
				// Passing false for worldPositionStays keeps the prefab's local layout under the
				// list parent.
				materials[i] = Instantiate<MaterialIconPresenter>(prefab, MaterialListObject.transform, false);
			}
		}

		/// <summary>
		/// 進化情報をセット
		/// </summary>
		/// <param name="model"></param>
		public void SetData(EnhanceEvolutionModelBase model, System.Action<Transform, int> onCreateIcon)
		{
			// The loop runs over the five pooled slots, not over the model's list, so spare slots
			// are hidden and any material past the fifth is not shown. For example, with 3 needed
			// materials, slots 0 to 2 are shown and slots 3 and 4 are hidden.
			for (int i = 0; i < materials.Length; i++)
			{
				MaterialIconPresenter view = materials[i];
				view.gameObject.SetActive(i < model.NeedMaterialList.Length);
				if (i < model.NeedMaterialList.Length)
				{
					ItemModel reqModel = model.NeedMaterialList[i];
					// The icon gets the player's own item model for the same type and id, with the
					// required count passed separately, so Init can compare what is held with what
					// is needed.
					ItemModel have = SingletonClass<ItemManager>.Instance.GetItemModelOrCreate(reqModel.Type, reqModel.Id);
					view.Init(have, reqModel.Quantity);
				}
			}

			currency.Setup(ItemManager.CreateImportantItem(ImportantItem.CurrencyMoney, model.NeedCurrency));

			EnhanceEvolutionModelBase.EvolutionData before = model.Before;
			EnhanceEvolutionModelBase.EvolutionData after = model.After;
			// Each call passes the before value first and the after value second; the after value
			// becomes the main text and the difference becomes the add text.
			SetStatus(level, before.MaxLevel, after.MaxLevel);
			SetStatus(capability, before.Capability, after.Capability);
			// Cost passes reverse = true, so a lower cost after evolution is coloured as a gain
			// and a higher one as a loss.
			SetStatus(cost, before.Cost, after.Cost, true);
			SetStatus(crewSlot, before.CrewSlot, after.CrewSlot);
			SetStatus(partsSlot, before.PartsSlot, after.PartsSlot);

			// When SkillData is null the loop stops at once, and every skill row keeps whatever
			// text and visibility it had before.
			for (int i = 0; i < skills.Length; i++)
			{
				if (model.SkillData == null)
				{
					break;
				}
				Text skill = skills[i];
				skill.gameObject.SetActive(i < model.SkillData.Length);
				if (i < model.SkillData.Length)
				{
					EnhanceEvolutionModelBase.AddSkillData data = model.SkillData[i];
					// Only the None state is drawn in black; every other state uses the highlight
					// colour, including states the switch below does not handle.
					skill.color = data.State == EnhanceEvolutionModelBase.AddSkillState.None ? Color.black : MenuConfig.HighColorOnPaper;
					switch (data.State)
					{
						case EnhanceEvolutionModelBase.AddSkillState.None:
							skill.text = data.Name;
							break;
						case EnhanceEvolutionModelBase.AddSkillState.AddSlot:
							skill.text = VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.AddSkillSlot);
							break;
						case EnhanceEvolutionModelBase.AddSkillState.AddSkill:
						// Adding a skill and adding a flag skill share one format string, with the
						// skill name filled into it.
						case EnhanceEvolutionModelBase.AddSkillState.AddFlagSkill:
							skill.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.AddSkill), data.Name);
							break;
						case EnhanceEvolutionModelBase.AddSkillState.EnhanceFlagSkill:
							skill.text = string.Format(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.EnhanceSkill), data.Name);
							break;
						// Any other state leaves the row's earlier text in place, though its
						// colour has already changed.
						default:
							break;
					}
				}
			}

			// The callback runs last, after every text field is filled.
			onCreateIcon(iconLayer, model.After.Rarity);
		}

		/// <summary>
		/// 強化前後の情報をセット
		/// </summary>
		/// <param name="status"></param>
		/// <param name="b"></param>
		/// <param name="a"></param>
		private void SetStatus(Status status, int b, int a, bool reverse = false)
		{
			// The text always uses the plain difference. For example, b = 30 and a = 35 give
			// change 5: the status text reads "35", the add text reads "(+5)", and the colour is
			// the high colour.
			int change = (a - b);
			status.status.text = a.ToString();
			status.add.text = string.Format("(+{0})", change);
			Color color = Color.black;
			// Negating the change affects only the colour choice, because the text was already
			// written above. For example, a cost falling from 10 to 8 gives -2, which flips to 2
			// and so gets the high colour.
			change = reverse ? -change : change;
			if (change > 0)
			{
				color = MenuConfig.HighColorOnPaper;
			}
			else if (change < 0)
			{
				color = MenuConfig.LowColorOnPaper;
			}
			status.add.color = color;
		}
	}
}
