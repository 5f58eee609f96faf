/*
 * Shows one skill slot from an EnhanceSkillLevelupModel: name, colour, unique flag, and level out
 * of max.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Marine
{
	namespace Menu
	{
		namespace Enhance
		{
			public class SkillStatusPresenter : MonoBehaviour
			{
				public enum Type
				{
					Unique, Exist, None
				}
				[SerializeField]
				private SkillStatusView view;

				public Button Button { get { return view.Button; } }

				public void SetData(EnhanceSkillLevelupModel model)
				{
					// A null model is an empty slot: it shows the add-skill text, the alternate
					// colour and level 0 of 0.
					if (model == null)
					{
						view.SetSkillName(VELBEVEX.Text.TextManager.Get(VELBEVEX.Text.Enhance.AddSkillEnable));
						view.SetSkillColor(false);
						view.SetType(false);
						view.SetLevel(0, 0);
					}
					else
					{
						view.SetSkillName(model.Name);
						view.SetSkillColor(true);
						view.SetType(model.IsUnique);
						view.SetLevel(model.Level, model.MaxLevel);
					}
				}

				public void SetForcus(bool forcus)
				{
					view.SetSelectionFrame(forcus);
				}

			}
		}
	}
}
