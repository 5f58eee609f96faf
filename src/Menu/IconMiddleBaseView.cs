/*
 * Drives the visual parts of a middle-size icon: a presenter pushes data in through the Set
 * methods, which write sprites, texts and active flags onto serialized references. The canvas
 * group starts transparent in Awake and is shown through FadeIn, which callers invoke once the
 * icon sprite has loaded. The overlimit, cost and capability groups are optional, so each method
 * that touches them first checks the group's root. SetFilterData hides all three groups and then
 * shows the one that matches the main sort type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu
{
	/// <summary>
	/// 中アイコンベース.
	/// </summary>
	public class IconMiddleBaseView : MonoBehaviour
	{
		/// <summary>
		/// 表示.
		/// </summary>
		public Button Button{ get { return button; } }

	    /// <summary>
	    /// 対象の焦点を見せます.
	    /// </summary>
		public bool Focus
		{ 
			// Focus state is not kept in a field: it reads and writes the enabled flag of the
			// selection outline.
			get { return selectionFrame.enabled; }
			set { selectionFrame.enabled = value; }
		}

		/// <summary>
		/// Canvas group whose alpha Awake sets to 0; FadeIn passes it to IconUtility.FadeInCanvas.
		/// </summary>
		[SerializeField] private CanvasGroup canvas;
		/// <summary>
		/// アイコン画像.
		/// </summary>
		[SerializeField] private Image icon;
		/// <summary>
		/// レアリティ.
		/// </summary>
		[SerializeField] private Rarity rarity;
		/// <summary>
		/// ロック画像.
		/// </summary>
		[SerializeField] private Image lockIcon;
		/// <summary>
		/// ロックオン.
		/// </summary>
		[SerializeField] private Sprite lockOn;
		/// <summary>
		/// ロックオフ.
		/// </summary>
		[SerializeField] private Sprite lockOff;
		/// <summary>
		/// 艦種、アイテムカテゴリ画像.
		/// </summary>
		[SerializeField] private Image typeImage;
		/// <summary>
		/// 艦名、パーツ名表示.
		/// </summary>
		[SerializeField] private Text iconName;
		/// <summary>
		/// 所属国.
		/// </summary>
		[SerializeField] private Image nationFlag;
		/// <summary>
		/// 性能.
		/// </summary>
		[SerializeField] private Text capabilityAlways;
		/// <summary>
		/// Frame, label and per-type frame sprites used by SetTextEffect. The sprite array is
		/// indexed by the effect type's GetHashCode, so its order must line up with those values.
		/// </summary>
		[SerializeField] private Image textEffectFrame;
		[SerializeField] private Text textEffect;
		[SerializeField] private Sprite[] textEffectSprite;
		/// <summary>
		/// ロック、所属、選択中、ソートカテゴリ表示の表示エリア.
		/// </summary>
		[SerializeField] private Image emptyImage;

		/// <summary>
		/// Rarity Background.
		/// </summary>
		[SerializeField]
		private Image backGround;

		/// <summary>
		/// Rarity Frame.
		/// </summary>
		[SerializeField]
		private Image frame;

		/// <summary>
		/// Lock.
		/// </summary>
		[SerializeField]
		private GameObject lockArea;

		/// <summary>
		/// Belong.
		/// </summary>
		[SerializeField]
		private Text belong;

		/// <summary>
		/// Row toggled by both SetBelong and SetActiveBelongArea; whichever runs last decides its
		/// visibility.
		/// </summary>
		[SerializeField]
		private GameObject belongArea;

		/// <summary>
		/// Button.
		/// </summary>
		[SerializeField]
		private Button button;

		/// <summary>
		/// SelectionFrame.
		/// </summary>
		[SerializeField]
		private OutlineUV selectionFrame;

		/// <summary>
		/// The disable panel.
		/// </summary>
		[SerializeField]
		private Image disablePanel;

		/// <summary>
		/// Optional groups: each method below leaves a group alone when its root is unassigned.
		/// </summary>
		[SerializeField]
		private Overlimit overlimit;

		[SerializeField]
		private Cost cost;

		[SerializeField]
		private Capability capability;

		/// <summary>
		/// Slots filled in order by SetSkillList; slots beyond the supplied models are hidden.
		/// </summary>
		[SerializeField]
		private Image[] skillIcons;

		/// <summary>
		/// Pairs a root object with its value text so the whole capability row can be shown or
		/// hidden at once.
		/// </summary>
		[Serializable]
		public struct Capability
		{
			public GameObject root;

			public Text capability;
		}

		[Serializable]
		public struct Cost
		{
			public GameObject root;

			public Text cost;
		}

		/// <summary>
		/// counts holds one object per overlimit step, and SetOverlimitCount toggles them by index.
		/// </summary>
		[Serializable]
		public struct Overlimit
		{
			public GameObject root;

			public GameObject[] counts;
		}

		/// <summary>
		/// blanks are the slots shown up to the maximum rarity and stars the filled ones up to the
		/// current rarity; SetRarity walks both arrays.
		/// </summary>
		[Serializable]
		public struct Rarity
		{
			public Image[] blanks;

			public Image[] stars;
		}

		/// <summary>
		/// Awake zeroes the group's alpha, so the icon is not seen until this is called.
		/// </summary>
		public void FadeIn()
		{
			IconUtility.FadeInCanvas(canvas);
		}

		/// <summary>
		/// アイコンのセット.
		/// </summary>
		public void SetIcon(Sprite icon)
		{
			this.icon.sprite = icon;
			// A null sprite disables the image, so it draws nothing instead of a plain white
			// rectangle.
			this.icon.enabled = icon != null;
		}

		/// <summary>
		/// 名前のセット.
		/// </summary>
		public void SetName(string name)
		{
			iconName.text = name;
		}

		/// <summary>
		/// 国旗のセット.
		/// </summary>
		/// <param name="flag">Flag.</param>
		public void SetNationFlag(Sprite flag)
		{
			nationFlag.sprite = flag;
		}

		/// <summary>
		/// 艦種アイコンのセット.
		/// </summary>
		public void SetTypeImage(Sprite type)
		{
			typeImage.sprite = type;
		}

		/// <summary>
		/// レアリティのセット.
		/// </summary>
		public void SetRarity(int rarity, int maxRarity, Sprite blankSprite)
		{
			// Example: rarity 3 and maxRarity 5 on five slots show blanks 0 to 4 and stars 0 to 2.
			// Values larger than the arrays are capped by the loop bounds and do not throw.
			for (int i = 0; i < this.rarity.blanks.Length; i++) {
				this.rarity.blanks [i].gameObject.SetActive (i < maxRarity);
				this.rarity.blanks [i].sprite = blankSprite;
			}

			for (int i = 0; i < this.rarity.stars.Length; i++) {
				this.rarity.stars [i].gameObject.SetActive (i < rarity);
			}
		}

        /// <summary>
        /// Set the color of the rarity frame.
        /// </summary>
        /// <param name="bg">Bg.</param>
        public void SetRarityFrame(Sprite bg)
        {
            frame.sprite = bg;
        }

        /// <summary>
        /// Set the color of the rarity background.
        /// </summary>
        public void SetRarityBg(Sprite bg)
        {
            backGround.sprite = bg;
        }

		/// <summary>
		/// ロックのセット.
		/// </summary>
		public void SetLock(bool isLock)
		{
			// Only swaps the sprite; whether the lock area is visible is set separately by
			// SetActiveLockArea.
			this.lockIcon.sprite = isLock ? lockOn : lockOff;
		}


		/// <summary>
		/// Sets the active lock area.
		/// </summary>
		public void SetActiveLockArea(bool active)
		{
			lockArea.SetActive(active);
		}

        /// <summary>
        /// Sets the text effect.
        /// </summary>
        public void SetTextEffect(bool enable, string text = null, IconMiddleBase.TextEffectType type = IconMiddleBase.TextEffectType.Positive)
        {
            // When disabled, the frame is hidden and text, sprite and colours are left untouched.
            textEffectFrame.gameObject.SetActive(enable);

            if (enable)
            {
                // The frame sprite is picked by the enum's hash code, so a type without a matching
                // array entry would index past the end.
                textEffectFrame.sprite = textEffectSprite[type.GetHashCode()];
                textEffect.text = text;

                // Colours are only adjusted when the label has an Outline component. The text's
                // current alpha is carried over so a fade on it survives, and types outside the
                // three cases keep their previous colours.
                var o = textEffect.GetComponent<Outline>();
                if (o != null)
                {
                    var a = textEffect.color.a;
                    switch (type)
                    {
                        case IconMiddleBase.TextEffectType.Positive:
                            textEffect.color = new Color(243f / 255f, 1f, 234f / 255f, a);
                            o.effectColor = new Color(24f / 255f, 64f / 255f, 0);
                            break;
                        case IconMiddleBase.TextEffectType.Negative:
                            textEffect.color = new Color(1f, 1f, 1f, a);
                            o.effectColor = new Color(115f / 255f, 0, 0);
                            break;
                        case IconMiddleBase.TextEffectType.Blue:
                            textEffect.color = new Color(247f / 255f, 1f, 1f, a);
                            o.effectColor = new Color(0, 32f / 255f, 64f / 255f);
                            break;
                    }
                }
            }
        }

		/// <summary>
		/// 空フラグのセット.
		/// </summary>
		/// <param name="isEmpty">If set to <c>true</c> is empty.</param>
		public void SetEmpty(bool isEmpty)
		{
			emptyImage.enabled = isEmpty;
		}

		/// <summary>
		/// 所属行のセット.
		/// </summary>
		public void SetBelong(string belong)
		{
			// The row is shown for any value other than the empty string, including null.
			belongArea.SetActive(belong != string.Empty);
			this.belong.text = belong;
		}

		/// <summary>
		/// Sets the active belong area.
		/// </summary>
		public void SetActiveBelongArea(bool isBelong)
		{
			belongArea.SetActive (isBelong);
		}

		/// <summary>
		/// Sets the disable panel.
		/// </summary>
		/// <param name="disable">If set to <c>true</c> disable.</param>
		public void SetDisablePanel(bool disable)
		{
			disablePanel.gameObject.SetActive(disable);
		}

		/// <summary>
		/// Gets the disable panel state.
		/// </summary>
		/// <returns>The disable panel state.</returns>
		public bool GetDisablePanel()
		{
			// Reports the panel object's own active flag, regardless of whether its parents are
			// active.
			return disablePanel.gameObject.activeSelf;
		}


        public void SetPossession(bool possession)
        {
            // Unowned icons are tinted black at alpha 180/255, giving a dark silhouette; owned
            // ones go back to white, the untinted colour.
            icon.color = possession ? Color.white : new Color(0, 0, 0, 180 / 255f);
        }

        public void SetSkillList(SkillModel[] models)
        {
            for (int i = 0; i < skillIcons.Length; i++)
            {
                // Example: two models and four slots show slots 0 and 1 and hide slots 2 and 3.
                var isActive = i < models.Length;

                skillIcons[i].gameObject.SetActive(isActive);

                if (isActive)
                {
                    var model = models[i];
                    // Copied into locals so each load callback writes to its own slot, even though
                    // the sprite arrives later.
                    var skillIcon = skillIcons[i];
                    model.LoadIcon(gameObject, sp =>
                    {
                        IconUtility.FadeInIcon(skillIcon);
                        skillIcon.sprite = sp;
                    });
                }
            }
        }

		/// <summary>
		/// 起動時初期化.
		/// </summary>
		private void Awake()
		{
			// Starts transparent so nothing is drawn before FadeIn runs.
			this.canvas.alpha = 0f;
		}

		/// <summary>
		/// オーバーリミットの数を設定します.
		/// </summary>
		public void SetOverlimitCount(int overlimit)
		{
			if (this.overlimit.root != null)
			{
				for (int count = 0; count < this.overlimit.counts.Length; count++)
				{
					// An entry is active when its index is at least the given count. With four
					// entries and overlimit 1, entries 1, 2 and 3 are active and entry 0 is
					// hidden.
					this.overlimit.counts[count].SetActive(count >= overlimit);
				}
			}
		}

		/// <summary>
		/// 建造値を設定します.
		/// </summary>
		public void SetCost(int cost)
		{
			if (this.cost.root != null)
			{
				// Only writes the text; unlike SetCapability, it does not activate the root, so
				// the row stays as SetFilterData or ResetFilterData left it.
				this.cost.cost.text = cost.ToString();
			}
		}
		/// <summary>
		/// 性能を設定します.
		/// </summary>
		public void SetCapability(int capability)
		{
			if (this.capability.root != null)
			{
				// Activates the row as well as setting its text.
				this.capability.root.SetActive(true);
				this.capability.capability.text = capability.ToString();
			}
		}

		public void ResetFilterData()
		{
			if (capability.root != null)
			{
				capability.root.SetActive(false);
			}
			if (cost.root != null)
			{
				cost.root.SetActive(false);
			}
			if (overlimit.root != null)
			{
				overlimit.root.SetActive(false);
			}
		}

        /// <summary>
        /// 性能を設定します.
        /// </summary>
        public void SetCapabilityAlways(int capability)
        {
            // This text is optional and is skipped when unassigned.
            if (capabilityAlways != null)
            {
                capabilityAlways.text = capability.ToString();
            }
        }


		public void SetFilterData(ListFilterData data)
		{
			// All three rows are hidden first, so at most one is visible after the switch.
			if (capability.root != null)
			{
				capability.root.SetActive(false);
			}
			if (cost.root != null)
			{
				cost.root.SetActive(false);
			}
			if (overlimit.root != null)
			{
				overlimit.root.SetActive(false);
			}

			// Example: SortType.Cost shows only the cost row, and a sort type outside the three
			// cases leaves all rows hidden.
			switch (data.sortTypeMain)
			{
				case SortType.Capability:
					if (capability.root != null)
					{
						capability.root.SetActive(true);
					}
					break;
				case SortType.Cost:
					if (cost.root != null)
					{
						cost.root.SetActive(true);
					}
					break;
				case SortType.OverLimit:
					if (overlimit.root != null)
					{
						overlimit.root.SetActive(true);
					}
					break;
				default:
					break;
			}
		}
	}
}
