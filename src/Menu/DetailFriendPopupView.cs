/*
 * Fills the friend detail widgets from a FriendModel: name, level, description, grade, fleet
 * capability, flagship skill, formation, and an account icon that is loaded asynchronously. The
 * first ship in ShipList becomes a middle icon on flagshipLayer, and every other ship becomes a
 * mini button in shipLayers. A long press on any ship icon loads that ship's detail by its index
 * and opens DetailShipPopupPresenter with model.DetailShip. The popup type decides which buttons
 * are active, and the presenter subscribes to them through the public properties.
 */
namespace Marine.Menu {
	using UnityEngine;
	using UnityEngine.UI;

	using Marine.Menu.Popup;

	public class DetailFriendPopupView : MonoBehaviour {
		[SerializeField]
		private Text accountName;
		[SerializeField]
		private Image accountIcon;
		[SerializeField]
		private Text level;
		[SerializeField]
		private Text description;
		[SerializeField]
		private Text rank;
		[SerializeField]
		private Image rankImage;
		[SerializeField]
		private Button closeButton;
		public Button CloseButton { get { return this.closeButton; } }
		[SerializeField]
		private Button closeButton2;
		public Button CloseButton2 { get { return this.closeButton2; } }
		[SerializeField]
		private Button requestButton;
		public Button RequestButton { get { return this.requestButton; } }
		[SerializeField]
		private Button removeButton;
		public Button RemoveButton { get { return this.removeButton; } }
		[SerializeField]
		private DesignNumber capability;
		[SerializeField]
		private Text flagshipSkillName;
		[SerializeField]
		private Transform flagshipLayer;
		[SerializeField]
		private Transform[] shipLayers;
		[SerializeField]
		private Image formationIcon;
		[SerializeField]
		private ShipIconMiddle flagshipPrefab;
		[SerializeField]
		private ShipIconMiniButton shipPrefab;
		[SerializeField]
		private DetailShipPopupPresenter detailPopupPrefab;


		/// <summary>
		/// Needs at least one ship, because index 0 is always treated as the flagship. Ship i (i ≥
		/// 1) goes into shipLayers[i - 1], so shipLayers needs ShipList.Length - 1 slots. For
		/// example, 4 ships gives 1 flagship plus layers 0, 1 and 2.
		/// </summary>
		public void SetData(FriendModel model, DetailFriendPopupType type) {
			accountName.text = model.Name;
			// The icon fades in and gets its sprite only when LoadIcon calls back, so it can
			// appear after the rest of the data.
			model.LoadIcon(this.gameObject, sp =>
			{
				IconUtility.FadeInIcon(this.accountIcon);
				this.accountIcon.sprite = sp;
			});
			this.level.text = string.Format("Lv.{0}", model.Level);
			this.description.text = model.Description;
			this.rank.text = model.GradeName;
			this.rankImage.sprite = model.GradeIcon;
			this.capability.SetNo(model.FleetCapability);
			this.flagshipSkillName.text = model.Flagship.FlagshipSkill.Name;
			this.formationIcon.sprite = model.FormationIcon;
			ShipIconMiddle flagship = Instantiate(this.flagshipPrefab, this.flagshipLayer, false);
			flagship.Init(model.ShipList[0], IconMiddleBase.DetailButtonMode.None);
			flagship.SetLongPressObserver(() => {
				model.LoadShipDetail(0, delegate{
					DetailShipPopupPresenter.Show(this.detailPopupPrefab, model.DetailShip);
				});
			});

			for (int i = 1; i < model.ShipList.Length; i++) {
				// Takes a per-iteration copy so that each long-press closure keeps its own ship
				// index. Capturing i directly would hand every closure the loop's final value.
				int index = i;
				ShipIconMiniButton ship = Instantiate(this.shipPrefab, this.shipLayers[i - 1], false);
				ship.Create().Init(model.ShipList[i]);
				ship.SetLongPressObserver(() => {
					model.LoadShipDetail(index, delegate {
						DetailShipPopupPresenter.Show(this.detailPopupPrefab, model.DetailShip);
					});
				});
			}

			// CloseOnly shows only closeButton2. FriendRequest and FriendRemove show closeButton
			// plus their one action button. Any other type leaves all four buttons as they were.
			switch (type) {
				case DetailFriendPopupType.CloseOnly:
					this.closeButton.gameObject.SetActive(false);
					this.closeButton2.gameObject.SetActive(true);
					this.RemoveButton.gameObject.SetActive(false);
					this.RequestButton.gameObject.SetActive(false);
					break;
				case DetailFriendPopupType.FriendRequest:
					this.closeButton.gameObject.SetActive(true);
					this.closeButton2.gameObject.SetActive(false);
					this.RemoveButton.gameObject.SetActive(false);
					this.RequestButton.gameObject.SetActive(true);
					break;
				case DetailFriendPopupType.FriendRemove:
					this.closeButton.gameObject.SetActive(true);
					this.closeButton2.gameObject.SetActive(false);
					this.RemoveButton.gameObject.SetActive(true);
					this.RequestButton.gameObject.SetActive(false);
					break;
			}
		}
	}
}
