/*
 * Fills the parts detail widgets from a PartsModel: name, a large icon that loads asynchronously,
 * flag, category icon, type name, rarity stars, owning ship, capability, per-status numbers and
 * the skill section. UpdateLock lets the presenter change only the lock sprite after the lock is
 * toggled.
 */
namespace Marine.Menu.Popup {
	using Marine.Menu.Fleet;
	using UnityEngine;
	using UnityEngine.UI;

	public class DetailPartsPopupView : MonoBehaviour {
		[SerializeField]
		private Button closeButton;
		public Button CloseButton { get { return this.closeButton; } }
		[SerializeField]
		private Button detailSkillButton;
		public Button DetailSkillButton { get { return this.detailSkillButton; } }
		[SerializeField]
		private Button lockButton;
		public Button LockButton { get { return this.lockButton; } }
		[SerializeField]
		private Text partsName;
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Image flag;
		[SerializeField]
		private Image lockedIcon;
		[SerializeField]
		private Image categoryicon;
		[SerializeField]
		private Text typeText;
		[SerializeField]
		private Text belong;
		[SerializeField]
		private GameObject[] stars;
		[SerializeField]
		private Text capability;
		[SerializeField]
		private Text[] statusList;
		[SerializeField]
		private Sprite lockedOnSprite;
		[SerializeField]
		private Sprite lockedOffSprite;
		[SerializeField]
		private Marine.Menu.Fleet.BasicSkillsPresenter skill;

		public void SetData(PartsModel model) {
			partsName.text = model.Name;
			model.LoadIconLarge(this.gameObject, sp => {
				IconUtility.FadeInIcon(this.icon);
				this.icon.sprite = sp;
			});

			// The lock icon is visible only when the part is the player's own, but its sprite is
			// always set.
			lockedIcon.gameObject.SetActive(model.IsMine);
			this.lockedIcon.sprite = model.IsLock ? this.lockedOnSprite : this.lockedOffSprite;

			flag.sprite = model.CountryFlagDetail;
			categoryicon.sprite = model.CategoryIcon;
			typeText.text = model.TypeName;
			// Star i is active when i < Rarity. For example, Rarity 2 with 5 star objects turns on
			// stars 0 and 1 only.
			for (int i = 0; i < this.stars.Length; i++) {
				this.stars[i].SetActive(i < model.Rarity);
			}

			// A part fitted to a ship shows that ship's short name; otherwise a fixed dash
			// placeholder is shown.
			if (model.IsBelong) {
				belong.text = model.GetBelongShip().ShortName;
			} else {
				belong.text = "ーー";
			}

			this.capability.text = model.Capability.ToString();
			// statusList drives the loop, so Status must provide at least statusList.Length
			// values.
			int[] list = model.Status.ToArray();
			for (int i = 0; i < this.statusList.Length; i++) {
				this.statusList[i].text = list[i].ToString();
			}
			skill.SetData(model);
		}

		/// <summary>
		/// Only the sprite changes here; visibility stays as SetData set it.
		/// </summary>
		public void UpdateLock(bool isLock) {
			this.lockedIcon.sprite = isLock ? this.lockedOnSprite : this.lockedOffSprite;
		}
	}
}
