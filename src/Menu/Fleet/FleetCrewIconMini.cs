/*
 * Fills one small crew slot in the fleet screen from a CrewModel: the name, a capability line
 * prefixed with a localized power label, the base icon and up to skillIcons.Length skill icons.
 * SetData first calls SetEnable, which blanks both texts and toggles the base icon's empty state.
 * It then writes the texts if a model is present, and SetSkill shows or hides each skill slot.
 * SetNoShipView hides the base icon and the skill area together.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;
using UniRx;

namespace Marine.Menu.Fleet
{
	public class FleetCrewIconMini : CrewIconMiniButton
	{
		[SerializeField]
		private Text crewName = null;
		[SerializeField]
		private Text capability = null;
		[SerializeField]
		private GameObject skillArea = null;
		[SerializeField]
		private Image[] skillIcons = null;

		public void SetData(CrewModel model)
		{
			this.SetEnable(null != model);
			if (model != null)
			{
				this.crewName.text = model.Name;
				// With a model whose Capability is 120, the text is the localized label followed
				// directly by 120, with no separator.
				this.capability.text = string.Format("{0}{1}", TextManager.Get(VELBEVEX.Text.Fleet.Power), model.Capability);
				this.Get.Init(model);
			}
			else
			{
				this.crewName.text = string.Empty;
				this.capability.text = string.Empty;
			}
			this.SetSkill(model);
		}

		public void LockMode(bool b)
		{
			this.Get.gameObject.SetActive(!b);
		}

		private void SetSkill(CrewModel model)
		{
			this.skillArea.SetActive(null != model);
			if (model != null)
			{
				for (int i = 0; i < this.skillIcons.Length; i++)
				{
					Image image = this.skillIcons[i];
					if (i < model.SkillModels.Length && model.SkillModels[i] != null)
					{
						image.transform.parent.gameObject.SetActive(true);
						// The callback writes to the captured image local rather than the loop
						// index, so each invocation sets its own slot whenever LoadIcon calls it.
						model.SkillModels[i].LoadIcon(base.gameObject, delegate(Sprite sp)
						{
							image.sprite = sp;
						});
					}
					else
					{
						// The icon's parent slot is hidden when the model has fewer skills than
						// there are icons, or a null entry. It is shown again once a skill fills it.
						image.transform.parent.gameObject.SetActive(false);
					}
				}
			}
		}

		public void SetEnable(bool b)
		{
			this.Get.SetEmpty(!b);
			this.crewName.text = string.Empty;
			this.capability.text = string.Empty;
		}

		public void SetNoShipView()
		{
			this.Get.gameObject.SetActive(false);
			this.SetSkill(null);
		}
	}
}
