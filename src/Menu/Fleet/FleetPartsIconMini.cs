/*
 * Does the same as the crew slot but for a PartsModel. SetData blanks the texts through SetEnable,
 * then fills the name, the power-prefixed capability and the base icon. SetSkill then shows one
 * slot per non-null skill, up to skillIcons.Length. A null model leaves the texts empty, marks the
 * base icon empty and hides the skill area.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu.Fleet
{
	public class FleetPartsIconMini : PartsIconMiniButton
	{
		[SerializeField]
		private Text partsName = null;
		[SerializeField]
		private Text capability = null;
		[SerializeField]
		private GameObject skillArea = null;
		[SerializeField]
		private Image[] skillIcons = null;

		public void SetData(PartsModel model)
		{
			this.SetEnable(null != model);
			if (model != null)
			{
				this.partsName.text = model.Name;
				this.capability.text = string.Format("{0}{1}", TextManager.Get(VELBEVEX.Text.Fleet.Power), model.Capability);
				this.Get.Init(model);
			}
			else
			{
				this.partsName.text = string.Empty;
				this.capability.text = string.Empty;
			}
			this.SetSkill(model);
		}

		public void LockMode(bool b)
		{
			this.Get.gameObject.SetActive(!b);
		}

		private void SetSkill(PartsModel model)
		{
			this.skillArea.SetActive(null != model);
			if (model != null)
			{
				for (int i = 0; i < this.skillIcons.Length; i++)
				{
					Image image = this.skillIcons[i];
					// Both checks are needed, because the model may have fewer skills than there
					// are icon slots, and some entries may be null.
					if (i < model.SkillModels.Length && model.SkillModels[i] != null)
					{
						image.transform.parent.gameObject.SetActive(true);
						model.SkillModels[i].LoadIcon(base.gameObject, delegate(Sprite sp)
						{
							image.sprite = sp;
						});
					}
					else
					{
						// The slot is hidden for missing or null skills. It is shown again when a
						// later model has a skill for it.
						image.transform.parent.gameObject.SetActive(false);
					}
				}
			}
		}

		public void SetEnable(bool b)
		{
			this.Get.SetEmpty(!b);
			this.partsName.text = string.Empty;
			this.capability.text = string.Empty;
		}

		public void SetNoShipView()
		{
			this.Get.gameObject.SetActive(false);
			// Passing null only hides the skill area; the individual slots keep their last active
			// state.
			this.SetSkill(null);
		}
	}
}
