/*
 * Fills a ship detail screen from a ShipModel in one SetData call. It sets the name and lock icon,
 * the icon (loaded through a callback), rarity stars, overlimit markers, skills, status values,
 * aircraft counts and a graph, and adds one list item per crew and parts slot. Name editing and
 * the lock button are offered only for the player's ships. Callers change the name and lock state
 * later through UpdateName and UpdateLock. Each SetData call instantiates a new graph and new list
 * items and leaves any earlier ones in place.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Marine.Menu.Popup
{
	public class DetailShipPopupView : MonoBehaviour
    {
        [SerializeField]
        private Button closeButton = default;

        public Button CloseButton
        {
            get
            {
                return this.closeButton;
            }
        }

		[SerializeField]
		private Button nameEditButton = default;

		public Button NameEditButton
		{
			get
			{
				return this.nameEditButton;
			}
		}

		[SerializeField]
		private Button lockButton;

		public Button LockButton
        {
            get
            {
                return this.lockButton;
            }
        }

		[SerializeField]
		private Button skillDetailButton = default;

		public Button SkillDetailButton
		{
			get
			{
				return this.skillDetailButton;
			}
		}

		[SerializeField]
		private Button paramInfoButton = default;

		public Button ParamInfoButton
		{
			get
			{
				return this.paramInfoButton;
			}
		}

		[SerializeField]
		private TabManager tab = default;

		public TabManager Tab
		{
			get
			{
				return this.tab;
			}
		}

		[SerializeField]
		private ShipDetailBelongListItem belongListItem = default;

		[SerializeField]
		private GraphManager graphPrefab = default;

		/// <summary>
		/// Null until SetData instantiates the graph.
		/// </summary>
		public GraphManager GraphManager { get; private set; }

		[SerializeField]
		private InputField nameInputField = default;

		public InputField NameInputField
		{
			get
			{
				return this.nameInputField;
			}
		}

		[SerializeField]
		private Image icon = default;

		[SerializeField]
		private Image nationFlag = default;

		[SerializeField]
		private Image lockIcon = default;

		[SerializeField]
		private Image ownWorkIcon = default;

		[SerializeField]
		private Image specialAttackIcon = default;

		[SerializeField]
		private Sprite lockOnSprite = default;

		[SerializeField]
		private Sprite lockOffSprite = default;

		[SerializeField]
		private Image typeIcon = default;

		[SerializeField]
		private Image[] stars = default;

		[SerializeField]
		private Sprite starSprite = default;

		[SerializeField]
		private Sprite starBlankSprite = default;

		[SerializeField]
		private GameObject[] overlimitCount = default;

		[SerializeField]
		private Text level = default;

		[SerializeField]
		private Text shipClass = default;

		[SerializeField]
		private GameObject flagship = default;

		[SerializeField]
		private Text belong = default;

		[SerializeField]
		private Text flagshipSkill = default;

		[SerializeField]
		private Text[] skills = default;

		[SerializeField]
		private Text[] skillLevels = default;

		[SerializeField]
		private Text capability = default;

		[SerializeField]
		private Text[] status = default;

		[SerializeField]
		private Text aircraftNum = default;

		[SerializeField]
		private Text cost = default;

		[SerializeField]
		private Aircraft aircraft = default;

		[SerializeField]
		private Transform graphParent = default;

		[SerializeField]
        private Transform crewListParent = default;

        [SerializeField]
        private Transform partsListParent = default;

		public void SetData(ShipModel model, Canvas canvas)
		{
            // Name editing and the own-work icon need both IsOwnWork and IsMine; the lock button
            // needs only IsMine.
            nameEditButton.gameObject.SetActive(model.IsOwnWork && model.IsMine);
            nameInputField.interactable = model.IsOwnWork && model.IsMine;
            lockButton.gameObject.SetActive (model.IsMine);

            UpdateName(model.Name);
            // The sprite is set inside the callback, which may run after SetData returns.
            model.LoadIconMiddle(gameObject, sp => {icon.sprite = sp;});
            nationFlag.sprite = (model.CountryFlagDetail);
            UpdateLock(model.IsLock);
            ownWorkIcon.gameObject.SetActive(model.IsOwnWork && model.IsMine);
            specialAttackIcon.gameObject.SetActive(model.IsSpecialAttack);
            typeIcon.sprite = model.CategoryIconMiddle;

            // Stars below Rarity are filled, the rest up to MaxRarity are blank, and any beyond
            // are hidden. Example: Rarity 3, MaxRarity 5, six images: 0–2 filled, 3–4 blank, 5
            // hidden.
            for (int i = 0; i < stars.Length; i++)
            {
                if (i < model.Rarity)
                {
                    stars[i].sprite = starSprite;
                }
                else
                {
                    stars[i].sprite = starBlankSprite;
                }

                stars[i].gameObject.SetActive(i < model.MaxRarity);
            }

            // Marker i is shown when i is at least Overlimit. Example: four markers and Overlimit
            // 1 hide marker 0 and show markers 1–3.
            for (int i = 0; i < overlimitCount.Length; i++)
            {
                overlimitCount[i].SetActive(i >= model.Overlimit);
            }

            level.text = $"Lv.{model.Level}";
            shipClass.text = model.ShipTypeName;
            flagship.SetActive(model.IsFlagShip());
            belong.text = model.GetBelongFleetName();
            flagshipSkill.text = model.FlagshipSkill.Name;
            

            // A slot past the end of SkillList shows a dash and hides its level. An empty skill
            // shows its name but hides its level. The level is right-aligned to width 2, so level
            // 5 reads "Lv. 5". A hidden level is not shown again here.
            for (int i = 0; i < skills.Length; i++)
            {
                if (i < model.SkillList.Length)
                {
                    var skill = model.SkillList[i];
                    skills[i].text = skill.Name;
                    if (model.SkillList[i].IsEmpty == true)
                    {
                        skillLevels[i].gameObject.SetActive(false);
                    }
                    else {
                        skillLevels[i].text = string.Format("Lv.{0,2}", skill.Level);
                    }
                }
                else
                {
                    skills[i].text = "ー";
                    skillLevels[i].gameObject.SetActive(false);
                }
            }
            
            capability.text = model.TotalCapability.ToString();
            // One text per SumStatus entry, so status must have at least as many entries.
            var sumStatus = model.SumStatus.ToArray();
            for (int i = 0; i < sumStatus.Length; i++)
            {
                status[i].text = sumStatus[i].ToString();
            }
            
            aircraftNum.text = model.Aircraft.ToString();
            cost.text = model.Cost.ToString();

            // The aircraft area shows when either count is above zero; both count texts are
            // written either way.
            aircraft.area.SetActive(model.GetAircraftBobmer() > 0 || model.GetAircraftFighter() > 0);
			aircraft.fighter.text = model.GetAircraftFighter().ToString();
			aircraft.bomber.text = model.GetAircraftBobmer().ToString();

			// Placed under graphParent with local layout kept.
			GraphManager = Instantiate(graphPrefab, graphParent, false);
            GraphManager.SetData(model.SumStatus, -1);

            SetCrewList(model, model.CrewList);
            SetPartsList(model, model.PartsList);
            // belongListItem is a template in the scene. It is hidden only after every clone has
            // been made, so the clones copy its active state from that moment.
            belongListItem.gameObject.SetActive(false);
		}

        /// <summary>
        /// Makes one item for each slot up to CrewSlotMax and passes each slot's entry as it is.
        /// crews must have at least that many entries.
        /// </summary>
        private void SetCrewList(ShipModel ship, CrewModel[] crews)
        {
            for (int i = 0; i < ship.CrewSlotMax; i++)
            {
                var prefab = Instantiate(belongListItem, crewListParent, false);
                prefab.SetData(i, crews[i]);
            }
        }

        /// <summary>
        /// Works like SetCrewList, with PartsSlotMax and the parts array.
        /// </summary>
        private void SetPartsList(ShipModel ship, PartsModel[] parts)
        {
            for (int i = 0; i < ship.PartsSlotMax; i++)
            {
                var prefab = Instantiate(belongListItem, partsListParent, false);
                prefab.SetData(i, parts[i]);
            }
        }

        public void UpdateName(String name)
        {
            nameInputField.text = name;
        }

        public void UpdateLock(bool isLock)
        {
            lockIcon.sprite = isLock ? lockOnSprite : lockOffSprite;
        }

        /// <summary>
        /// Groups the aircraft area with its fighter and bomber count texts.
        /// </summary>
        [Serializable]
		public struct Aircraft
        {
            public GameObject area;
            public Text fighter;
            public Text bomber;
        }
    }
}
