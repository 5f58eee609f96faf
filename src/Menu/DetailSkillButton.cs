/*
 * Sets up a skill row for one of several display modes. It first builds a colored label combining
 * the skill kind and name. Then, per mode, it chooses which level text the view shows and whether
 * the button can be pressed. Only the ship-skill detail mode sets the button interactable; Empty
 * leaves it as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using VELBEVEX.Text;

namespace Marine.Menu
{
	public class DetailSkillButton : MonoBehaviour
	{
		public enum Type
		{
			ShipSkillDetail,
			CrewSkillDetail,
			PartsSkillDetail,
			Levelup,
			LevelupAfter,
			LevelupLimit,
			Learn,
			Empty
		}

		[SerializeField]
		DetailSkillButtonView view;

		public Button Button
		{
			get { return view.Button; }
		}

		public void SetData(Type type, SkillModel model, bool isFlagShipSkill = false)
		{
			view.InitCommon(model);

			//スキル名、スキルタイプの設定
			var typeStr = "-";
			// The label stays "-" when there is no model. For a flagship skill, a red flagship tag
			// replaces the type-specific label.
			if (model != null)
			{
				if (isFlagShipSkill)
				{
					typeStr =
						string.Format("<color=\"red\">{0}</color> {1}",
						TextManager.Get(Common.FlagShipSkill), model.Name);
				}
				else if (type == Type.ShipSkillDetail)
				{
					typeStr =
						string.Format("<color={2}>{0}</color> {1}",
							TextManager.Get(Common.ShipSKill), model.Name, MenuConfig.HighColorCode);
				}
				else if (type == Type.CrewSkillDetail)
				{
					typeStr =
						string.Format("<color={2}>{0}</color> {1}",
							TextManager.Get(Common.CrewSkill), model.Name, MenuConfig.HighColorCode);
				}
				else if (type == Type.PartsSkillDetail)
				{
					typeStr =
						string.Format("<color={2}>{0}</color> {1}",
							TextManager.Get(Common.PartsSkill), model.Name, MenuConfig.HighColorCode);
				}
				else
				{
					// Every remaining mode labels the skill as a ship skill, using SkillColor.
					typeStr =
						string.Format("<color=\"{2}\">{0}</color> {1}",
							TextManager.Get(Common.ShipSKill), model.Name, MenuConfig.SkillColor);
				}
			}

			switch (type)
			{
				case Type.ShipSkillDetail:
					view.SetNameAndType(typeStr);
					// On a non-flagship skill, level 0 is shown as the empty placeholder. A
					// flagship skill hides the level text entirely.
					if (!isFlagShipSkill && model.Level != 0)
					{
						view.SetLevel(model.Level);
					}
					else if (isFlagShipSkill)
					{
						view.SetLevelDisable();
					}
					else
					{
						view.SetLevelEmpty();
					}
					Button.interactable = true;
					break;
				case Type.CrewSkillDetail:
				case Type.PartsSkillDetail:
					view.SetNameAndType(typeStr);
					//レベル非表示
					Button.interactable = false;
					break;
				case Type.Levelup:
					view.SetNameAndType(typeStr);
					view.SetLevel(model.Level);
					Button.interactable = false;
					break;
				case Type.LevelupAfter:
					view.SetNameAndType(typeStr);
					view.SetLevelUp(model.Level);
					Button.interactable = false;
					break;
				case Type.LevelupLimit:
					view.SetNameAndType(typeStr);
					view.SetLevel(model.Level);
					Button.interactable = false;
					view.SetLevelLimitDescription(TextManager.Get(VELBEVEX.Text.Enhance.SkillLvMax));
					break;
				case Type.Learn:
					// Learn shows the bare name without a type tag, together with the current and
					// maximum level.
					view.SetNameAndType(model.Name);
					view.SetLevel(model.Level, model.MaxLevel);
					Button.interactable = false;
					break;
				// Empty mode does not touch interactable, so the button keeps its previous state.
				case Type.Empty:
					view.SetNameAndType("-");
					view.SetLevelEmpty();
					break;
			}
		}


	}
}
