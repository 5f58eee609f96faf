/*
 * Fills the crew detail widgets from a CrewModel: name, a large icon that loads asynchronously,
 * flag, position icon, rarity stars, owning ship, capability, per-status numbers and the skill
 * section. UpdateLock lets the presenter refresh only the lock sprite after a lock change.
 */
namespace Marine.Menu.Popup {
	using Marine.Menu.Fleet;
	using UnityEngine;
	using UnityEngine.UI;

	public class DetailCrewPopupView : MonoBehaviour {
		[SerializeField]
		private Button closeButton;
		[SerializeField]
		private Button detailSkillButton;
		public Button CloseButton { get { return this.closeButton; } }
		public Button DetailSkillButton { get { return this.detailSkillButton; } }
		[SerializeField]
		private Button lockButton;
		public Button LockButton { get { return this.lockButton; } }
		[SerializeField]
		private Text crewName;
		[SerializeField]
		private Image icon;
		[SerializeField]
		private Image flag;
		[SerializeField]
		private Image lockedIcon;
		[SerializeField]
		private Image typeIcon;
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

		public void SetData(CrewModel model) {

			crewName.text = model.Name;
			model.LoadIconLarge(this.gameObject, sp => {
				IconUtility.FadeInIcon(this.icon);
				this.icon.sprite = sp;
			});

			// The lock icon is visible only for the player's own crew, but its sprite is set
			// either way.
			lockedIcon.gameObject.SetActive(model.IsMine);
			this.lockedIcon.sprite = model.IsLock ? this.lockedOnSprite : this.lockedOffSprite;

			flag.sprite = model.CountryFlagDetail;
			typeIcon.sprite = model.PositionIcon;
			// Star i is shown when i < Rarity. For example, Rarity 3 with 5 star objects turns on
			// stars 0 to 2 and hides stars 3 and 4.
			for (int i = 0; i < this.stars.Length; i++) {
				this.stars[i].SetActive(i < model.Rarity);
			}

			// A crew assigned to a ship shows that ship's short name; otherwise a fixed dash
			// placeholder is shown.
			if (model.IsBelong) {
				belong.text = model.GetBelongShip().ShortName;
			} else {
				belong.text = "ーー";
			}


			this.capability.text = model.Capability.ToString();
			// The loop length comes from statusList, so Status must hold at least
			// statusList.Length values.
			int[] list = model.Status.ToArray();
			for (int i = 0; i < this.statusList.Length; i++) {
				this.statusList[i].text = list[i].ToString();
			}
			skill.SetData(model);
		}

		/// <summary>
		/// Swaps only the sprite; whether the icon is visible stays as SetData left it.
		/// </summary>
		public void UpdateLock(bool isLock) {
			this.lockedIcon.sprite = isLock ? this.lockedOnSprite : this.lockedOffSprite;
		}
	}
}
